/*
 * Checks SoundManager's fades as the running game updates them: a sound fading out, one fading in,
 * and a music track fading in. Each test starts the fade inside Run and then counts frames. The
 * asserted volumes therefore depend on how far a fade moves per update.
 */
using Engine;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Engine.Tests
{
    public class FadeTests
    {
        SoundManager SoundM = SoundManager.Inst;

        [Fact]
        public void FadeOutBringsAPlayingSoundToSilenceAndStopsIt()
        {
            // The SFX is fetched on the game's thread, like every SoundManager call here.
            SFX confirm = GameHost.Run(() => SoundM.confirm);
            GameHost.Run(() =>
            {
                SoundM.PlaySound(confirm, false, true);
                SoundM.setFadeOut(confirm);
            });
            GameHost.Frames(5);
            // After 5 updates the volume is partway down. After 100 in all it is 0, the instance
            // is stopped and the flag is cleared.
            Assert.InRange(confirm.inst.Volume, 0.01f, 0.39f);
            GameHost.Frames(95);
            Assert.Equal(0, confirm.inst.Volume);
            Assert.Equal(SoundState.Stopped, confirm.inst.State);
            Assert.False(confirm.fadeOut);
        }

        [Fact]
        public void FadeInEndsAtTheSoundsVolume()
        {
            SFX select = GameHost.Run(() => SoundM.select);
            GameHost.Run(() => SoundM.setFadeIn(select, false, true));
            GameHost.Frames(3);
            Assert.False(select.fadeIn);
            // Within 3 updates the fade-in ends at the SFX's own volume, not at full volume.
            Assert.Equal(select.volume, select.inst.Volume);
            GameHost.Run(() => SoundM.StopSound(select));
        }

        [Fact]
        public void TrackFadingInRisesToItsPermanentVolume()
        {
            Music.WAV music = GameHost.Run(() =>
            {
                SoundM.loadWorldIndependentGameplay();
                Music.WAV stats = SoundM.Stats;
                SoundM.PlayMusic(stats, true);
                // Track 0 is muted first so its fade-in starts from silence.
                SoundM.MuteTrack(stats, 0);
                SoundM.SetTrackFadeMode(stats, 0, Music.FadeMode.In);
                return stats;
            });
            GameHost.Frames(5);
            Assert.InRange(music.inst[0].Volume, 0.01f, 0.39f);
            GameHost.Frames(40);
            Assert.Equal(music.volumePerm[0], music.inst[0].Volume);
            GameHost.Run(() =>
            {
                // The fade mode is cleared and the music stopped so this state does not carry into
                // later tests on the shared game.
                SoundM.SetTrackFadeMode(music, 0, Music.FadeMode.None);
                SoundM.StopMusic(music);
            });
        }
    }
}
