using Engine;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Engine.Tests
{
    public class SoundTests
    {
        SoundManager SoundM = SoundManager.Inst;

        [Fact]
        public void GroupsLoadAndUnloadOnce()
        {
            GameHost.Run(() =>
            {
                SoundM.unloadNonGameplay();
                Assert.True(SoundM.loadNonGameplay());
                Assert.False(SoundM.loadNonGameplay());
                SFX walk = SoundM.walk;
                Assert.Contains(walk, SoundManager.soundList);
                Assert.Contains(SoundM.TitleScreen, SoundManager.musicList);
                Assert.False(SoundM.unloadNonGameplay());
                Assert.True(SoundM.unloadNonGameplay());
                Assert.Null(SoundM.walk);
                Assert.Null(SoundM.TitleScreen);
                Assert.True(walk.sfx.IsDisposed);

                SoundM.loadWorldIndependentGameplay();
                Assert.Same(SoundM.lostLife.sfx, SoundM.burrDamage.sfx);
                Assert.NotNull(SoundM.timePellets[0]);
                Assert.False(SoundM.unloadWorldIndependentGameplay());
                Assert.Null(SoundM.timePellets);
                Assert.Null(SoundM.jump);

                Assert.False(SoundM.unloadUsedEverywhere());
                Assert.Null(SoundM.confirm);
                Assert.True(SoundM.loadUsedEverywhere());
            });
        }

        [Fact]
        public void UnloadingAGroupLeavesTheOthersInReachOfPauseAll()
        {
            GameHost.Run(() =>
            {
                // Another SoundManager's Final may have emptied the shared list.
                SoundM.unloadUsedEverywhere();
                SoundM.unloadNonGameplay();
                SoundM.unloadWorldIndependentGameplay();
                SoundM.loadUsedEverywhere();
                SoundM.loadNonGameplay();
                SoundM.loadWorldIndependentGameplay();
                SoundM.loadGameplayMusic(SoundManager.GAMEPLAY_MUSIC_ID.CAVE);
                SFX rain = SoundM.rain, select = SoundM.select, medal1 = SoundM.medal1;
                SoundM.PlaySound(rain, false, true);
                SoundM.PlaySound(select, false, true);

                // Between levels, then at the start of the next.
                SoundM.unloadGameplayMusic();
                Assert.Contains(medal1, SoundManager.soundList);
                SoundM.unloadNonGameplay();
                Assert.DoesNotContain(medal1, SoundManager.soundList);
                SoundM.PauseAllSounds();
                Assert.Equal(SoundState.Paused, rain.inst.State);
                Assert.Equal(SoundState.Paused, select.inst.State);
                SoundM.StopAllSounds();
                SoundM.unloadWorldIndependentGameplay();
            });
        }

        [Fact]
        public void PlaySoundMakesOneInstanceAtATime()
        {
            GameHost.Run(() =>
            {
                SoundM.unloadUsedEverywhere();
                SoundM.loadUsedEverywhere();
                SFX kids = SoundM.kids;
                SoundM.PlaySound(kids, false, true);
                SoundEffectInstance first = kids.inst;
                Assert.Equal(SoundState.Playing, first.State);
                Assert.True(first.IsLooped);
                Assert.Equal(kids.volume, first.Volume);
                SoundM.PlaySound(kids, false);
                Assert.Same(first, kids.inst);
                SoundM.StopSound(kids);
                SoundM.PlaySound(kids, false);
                Assert.NotSame(first, kids.inst);
                Assert.False(kids.inst.IsLooped);

                // Fire and forget plays leave no instance; with effects off nothing plays.
                SFX medal = SoundM.medal;
                SoundM.PlaySound(medal, true);
                Assert.Null(medal.inst);
                SoundM.sfxOn = false;
                SoundM.PlaySound(medal, false);
                Assert.Null(medal.inst);

                // The pitch overload plays even with effects off.
                SoundM.PlaySound(medal, 0.5f, false, true);
                SoundM.sfxOn = true;
                Assert.Equal(0.5f, medal.inst.Pitch);
                Assert.True(medal.inst.IsLooped);
                SoundM.PlaySound(medal, -0.5f, false);
                Assert.False(medal.inst.IsLooped);
                Assert.Equal(0.5f, medal.inst.Pitch);
                SoundM.StopSound(medal);
                SoundM.StopSound(kids);
            });
        }

        [Fact]
        public void StopPauseAndResumeOneOrAll()
        {
            GameHost.Run(() =>
            {
                SoundM.unloadUsedEverywhere();
                SoundM.loadUsedEverywhere();
                SFX kids = SoundM.kids, medal = SoundM.medal;
                SoundM.PlaySound(kids, false, true);
                SoundM.PlaySound(medal, false, true);
                SoundM.PauseSound(kids);
                Assert.Equal(SoundState.Paused, kids.inst.State);
                SoundM.ResumeSound(kids);
                Assert.Equal(SoundState.Playing, kids.inst.State);

                SoundM.PauseAllSounds();
                Assert.Equal(SoundState.Paused, medal.inst.State);
                SoundM.ResumeAllSounds();
                Assert.Equal(SoundState.Playing, medal.inst.State);
                SoundM.StopAllSounds();
                Assert.Equal(SoundState.Stopped, kids.inst.State);
                SoundM.ResumeAllSounds();
                Assert.Equal(SoundState.Stopped, medal.inst.State);
            });
        }

        [Fact]
        public void PitchAndVolumeStayInRange()
        {
            GameHost.Run(() =>
            {
                SFX select = SoundM.levelSelect;
                select.inst = null;
                SoundM.RandomPitch(select, -0.2f, 0.2f);
                Assert.InRange(select.inst.Pitch, -0.2f, 0.2f);
                Assert.Equal(SoundState.Stopped, select.inst.State);

                SoundM.PitchReset(select);
                SoundM.PitchUp(select, 0.5f);
                SoundM.PitchUp(select, 0.3f);
                Assert.Equal(0.8f, select.inst.Pitch, 4);
                SoundM.PitchUp(select, 0.3f);
                Assert.Equal(1, select.inst.Pitch);
                SoundM.PitchDown(select, 1.8f);
                Assert.Equal(-0.8f, select.inst.Pitch, 4);
                SoundM.PitchDown(select, 0.3f);
                Assert.Equal(-1, select.inst.Pitch);
                SoundM.PitchReset(select);
                Assert.Equal(0, select.inst.Pitch);

                select.inst.Volume = 0.1f;
                SoundM.VolumeDecr(select, 0.25f);
                Assert.Equal(0, select.inst.Volume);
                SoundM.VolumeIncr(select, 0.7f);
                Assert.Equal(0.7f, select.inst.Volume, 4);
                SoundM.VolumeIncr(select, 0.7f);
                Assert.Equal(1, select.inst.Volume);
            });
        }
    }
}
