/*
 * Each Update steps the volume and pitch of every track of every registered Music.WAV, following
 * that track's fade and pitch modes. The constructor adds the component to the game's components
 * so Update runs, and addMusic registers more pieces.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Engine
{
	public class MusicMixer : GameComponent
	{
		/// <summary>
		/// At one Update per frame, a fade from 0 to 1 takes about 60 updates (1 / 0.01667 ≈ 60).
		/// </summary>
		private const float VOL_INCR = 0.01667f;
		private const float PITCH_INCR = 0.0001f;

		private List<Music.WAV> musicList = new List<Music.WAV>();

		public MusicMixer(Music.WAV music, Game game) : base(game)
		{
			game.Components.Add(this);
			musicList.Add(music);
		}

		public void Final()
		{
			musicList.Clear();
			Dispose();
		}

		public override void Update(GameTime gameTime)
		{
			for (int i = 0; i < musicList.Count; ++i)
			{
				Music.WAV music = musicList[i];

				for (int a = 0; a < music.numTracks; ++a)
				{
					if (music.fadeMode [a] == Music.FadeMode.In)
					{
						float volume = music.inst [a].Volume + VOL_INCR;
						// Fade-in stops at volumePerm, but the mode stays In, so later updates
						// hold the track at that level.
						if (volume >= music.volumePerm [a])
						{
							music.inst [a].Volume = music.volumePerm [a];
						}

						else
						{
							music.inst [a].Volume = volume;
						}
					}

					else if (music.fadeMode [a] == Music.FadeMode.Out)
					{
						float volume = music.inst [a].Volume - VOL_INCR;
						if (volume <= 0.0f)
						{
							music.inst [a].Volume = 0.0f;
						}

						else
						{
							music.inst [a].Volume = volume;
						}
					}

					// Pitch moves by PITCH_INCR on every Update while the mode is Up or Down; for
					// example, 100 updates shift it by 0.01.
					if (music.pitchMode [a] == Music.PitchMode.Up)
					{
						music.inst [a].Pitch += PITCH_INCR;
					}

					else if (music.pitchMode [a] == Music.PitchMode.Down)
					{
						music.inst [a].Pitch -= PITCH_INCR;
					}
				}
			}
		}

		public void addMusic(Music.WAV music)
		{
			musicList.Add(music);
		}
	}
}
