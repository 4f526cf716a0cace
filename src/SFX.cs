using Microsoft.Xna.Framework.Audio;

namespace Engine
{
	/// <summary>
	/// Helper class that holds a SoundEffect, it's instance, and it's load/play parameters.
	/// </summary>
	public class SFX
	{
		/// <summary>
		/// The constructor leaves inst null, and SFXMixer skips the entry until inst is set.
		/// </summary>
		public SoundEffect sfx;				// Actual sound to be played
		public SoundEffectInstance inst;	// Instance of the sound that can set pitch and volume
		public float volume;				// Desired volume
		/// <summary>
		/// SFXMixer reads only fadeIn and fadeOut. It never reads the pitch flags.
		/// </summary>
		public bool fadeIn = false;		// Is the SFX fading in or not?
		public bool fadeOut = false;		// Is the SFX fading out or not?
		public bool pitchUp = false;		// Is the SFX pitching up or not?
		public bool pitchDown = false;		// Is the SFX pitching down or not?

		public SFX(SoundEffect sfx, float volume)
		{
			this.sfx = sfx;
			this.volume = volume;
		}
	}
}
