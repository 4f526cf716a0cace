// Stand-in for Microsoft.Xna.Framework.GamerServices, a sign-in service that MonoGame does not
// have. It shows no guide: each sign-in request signs in a local profile at once.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>
	/// The system guide. It is never visible here.
	/// </summary>
	public static class Guide
	{
		public static bool IsVisible
		{
			get { return false; }
		}

		/// <summary>
		/// Signs in one local profile per pane, on the first player indexes that have none.
		/// </summary>
		public static void ShowSignIn(int paneCount, bool onlineOnly)
		{
			for (int i = 0; i < paneCount; i++)
			{
				Gamer.SignedInGamers.SignInNext();
			}
		}
	}

	public abstract class Gamer
	{
		private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

		public static SignedInGamerCollection SignedInGamers
		{
			get { return signedInGamers; }
		}
	}

	/// <summary>
	/// A local profile.
	/// </summary>
	public sealed class SignedInGamer : Gamer
	{
	}

	/// <summary>
	/// The signed-in profiles by player index; null where nobody is signed in.
	/// </summary>
	public sealed class SignedInGamerCollection
	{
		private readonly SignedInGamer[] gamers = new SignedInGamer[4];

		public SignedInGamer this[PlayerIndex index]
		{
			get { return gamers[(int)index]; }
		}

		internal void SignInNext()
		{
			int i = Array.IndexOf(gamers, null);
			if (i >= 0)
			{
				gamers[i] = new SignedInGamer();
			}
		}
	}
}
