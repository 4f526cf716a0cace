using System;
using Engine;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Engine.Tests
{
    public class MusicTests
    {
        SoundManager SoundM = SoundManager.Inst;

        [Fact]
        public void TracksPlayPauseResumeAndStop()
        {
            GameHost.Run(() =>
            {
                SoundM.loadNonGameplay();
                Music.WAV title = SoundM.TitleScreen;
                SoundM.PlayMusic(title, true);
                Assert.Equal(SoundState.Playing, title.inst[0].State);
                Assert.True(title.inst[0].IsLooped);
                Assert.Equal(1, title.inst[0].Volume);

                SoundM.PauseMusic(title);
                Assert.Equal(SoundState.Paused, title.inst[0].State);
                SoundM.ResumeMusic(title);
                Assert.Equal(SoundState.Playing, title.inst[0].State);
                SoundM.StopMusic(title);
                SoundM.ResumeMusic(title);
                Assert.Equal(SoundState.Stopped, title.inst[0].State);

                // With music off a track plays silently.
                SoundM.musicOn = false;
                SoundM.PlayMusic(title, false);
                SoundM.musicOn = true;
                Assert.Equal(0, title.inst[0].Volume);
                Assert.Equal(1, title.volume[0]);

                Music.WAV overworld = SoundM.Overworld;
                SoundM.PlayMusic(overworld, true);
                SoundM.StopMusic();
                Assert.Equal(SoundState.Stopped, overworld.inst[0].State);
                Assert.Equal(SoundState.Stopped, title.inst[0].State);
            });
        }

        [Fact]
        public void GameplayMusicHoldsOneLevelAndItsTracksMuteAndUnmute()
        {
            GameHost.Run(() =>
            {
                SoundM.unloadGameplayMusic();
                Assert.True(SoundM.loadGameplayMusic(SoundManager.GAMEPLAY_MUSIC_ID.BEACH));
                Assert.False(SoundM.loadGameplayMusic(SoundManager.GAMEPLAY_MUSIC_ID.CITY));
                Music.WAV beach = SoundM.GameplayMusic;
                Assert.Equal(new[] { 0.65f, 0.75f }, beach.volumePerm);

                SoundM.PlayMusic(beach, true);
                SoundM.MuteTrack(beach, 1);
                Assert.Equal(0, beach.inst[1].Volume);
                Assert.Equal(0.65f, beach.inst[0].Volume);
                SoundM.UnmuteTrack(beach, 1);
                Assert.Equal(0.75f, beach.inst[1].Volume);
                SoundM.musicOn = false;
                SoundM.UnmuteTrack(beach, 0);
                SoundM.musicOn = true;
                Assert.Equal(0, beach.inst[0].Volume);
                SoundM.StopMusic(beach);

                Assert.False(SoundM.unloadGameplayMusic());
                Assert.True(SoundM.loadGameplayMusic(SoundManager.GAMEPLAY_MUSIC_ID.CITY));
                Assert.Equal(new[] { 0.55f, 0.475f }, SoundM.GameplayMusic.volume);
            });
        }

        [Fact]
        public void SongsPlayThroughTheMediaPlayer()
        {
            GameHost.Run(() =>
            {
                Song song = Song.FromUri("silence", new Uri("Data/silence.ogg", UriKind.Relative));
                SoundM.PlayMusic(new Music.MP3(song, true));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.True(MediaPlayer.IsRepeating);
                Assert.Same(song, MediaPlayer.Queue.ActiveSong);
                SoundM.StopMusic();
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            });
        }

        [Fact]
        public void FinalDisposesEveryContentManagerAndStopsTheSong()
        {
            GameHost.Run(() =>
            {
                SoundManager sounds = new SoundManager();
                IServiceProvider services = GameHost.Game.Services;
                ContentManager[] managers = new ContentManager[6];
                for (int i = 0; i < managers.Length; i++)
                    managers[i] = new ContentManager(services, "Content");
                sounds.usedEverywhereContent = managers[0];
                sounds.WorldIndependentGameplayContent = managers[1];
                sounds.NonGameplayContent = managers[2];
                sounds.gameplayMusicContent = managers[3];
                sounds.forestContent = managers[4];
                sounds.cityContent = managers[5];
                sounds.PlayMusic(new Music.MP3(Song.FromUri("silence", new Uri("Data/silence.ogg", UriKind.Relative)), false));

                sounds.Final();
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                Assert.Empty(SoundManager.soundList);
                foreach (ContentManager manager in managers)
                    Assert.Throws<ObjectDisposedException>(() => manager.Load<SoundEffect>("SFX/Misc/Kids"));
            });
        }
    }
}
