/*
 * Fades registered SFX instances in or out by VOL_INCR on each Update. It clears the fade flag
 * once the target volume is reached, and asks SoundManager to stop a sound once it reaches
 * silence.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Engine
{
	public class SFXMixer : GameComponent
	{
		public const float VOL_INCR = 0.011f;
		
		private List<SFX> sfxList = new List<SFX>();

		public SFXMixer(SFX sfx, Game game) : base(game)
		{
			game.Components.Add(this);
			sfxList.Add(sfx);
		}

		public void Final()
		{
			sfxList.Clear();
			Dispose();
		}

		public override void Update(GameTime gameTime)
		{
			for (int i = 0; i < sfxList.Count; ++i)
			{
				SFX sfx = sfxList[i];

				// Entries without an instance are skipped, and fade-in wins when both flags are
				// set.
				if (sfx.inst != null)
				{
					if (sfx.fadeIn)
					{
						float vol = sfx.inst.Volume + VOL_INCR;
						if(vol >= sfx.volume)
						{
							sfx.inst.Volume = sfx.volume;
							sfx.fadeIn = false;
						}
						else
						{
							sfx.inst.Volume = vol;
						}
					}

					else if (sfx.fadeOut)
					{
						float vol = sfx.inst.Volume - VOL_INCR;
						if(vol <= 0.0f)
						{
							sfx.inst.Volume = 0.0f;
							sfx.fadeOut = false;
							SoundManager.Inst.StopSound(sfx);
						}
						else
						{
							sfx.inst.Volume = vol;
						}
					}
				}
			}
		}

		public void addSfx(SFX sfx)
		{
			sfxList.Add(sfx);
		}
	}
}
