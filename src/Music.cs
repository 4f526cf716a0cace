/*
 * Plain holders for music data. MP3 pairs a Song with a repeat flag. WAV keeps a set of
 * SoundEffect tracks with per-track instances, volumes, and fade and pitch modes, indexed by track
 * number. The fade and pitch enums name a direction of change, or none.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace Engine
{
    public class Music
    {
        public enum FadeMode
        {
            None,
            In,
            Out,
        };

        public enum PitchMode
        {
            None,
            Up,
            Down,
        };

        public class MP3
        {
            public Song song;
            public bool bRepeating;

            public MP3(Song song, bool bRepeating)
            {
                this.song = song;
                this.bRepeating = bRepeating;
            }
        }

        public class WAV
        {
            public int numTracks;
            public SoundEffect[] tracks;
            public SoundEffectInstance[] inst;
            public float[] volume;
            public readonly float[] volumePerm;

            public FadeMode[] fadeMode;
            public PitchMode[] pitchMode;

            public WAV(SoundEffect[] tracks, int numTracks, float[] volume, float[] volumePerm)
            {
                this.numTracks = numTracks;

                this.tracks = new SoundEffect[numTracks];
                this.inst = new SoundEffectInstance[numTracks];
                this.volume = new float[numTracks];
                this.fadeMode = new FadeMode[numTracks];
                this.pitchMode = new PitchMode[numTracks];

                // tracks, volume and volumePerm keep the caller's arrays themselves, so a change
                // made through either side is seen by both. inst, fadeMode and pitchMode hold
                // numTracks entries, starting as null and None.
                this.tracks = tracks;
                this.volume = volume;
                this.volumePerm = volumePerm;
            }
        }
    }
}
