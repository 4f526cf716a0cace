// Stand-in for Microsoft.Xna.Framework.Storage, the storage device that MonoGame does not have.
// A device is a folder on the local file system: SavedGames/<container>/Player<N> beside the
// program, and every file of a container is a real file there.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
	public sealed class StorageDevice
	{
		private readonly PlayerIndex playerIndex;

		private StorageDevice(PlayerIndex playerIndex)
		{
			this.playerIndex = playerIndex;
		}

		/// <summary>
		/// The local disk is always there.
		/// </summary>
		public bool IsConnected
		{
			get { return true; }
		}

		/// <summary>
		/// Shows no selector: the player's device on the local disk is chosen at once.
		/// </summary>
		public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
		{
			return Completed(new StorageDevice(player), callback, state);
		}

		public static StorageDevice EndShowSelector(IAsyncResult result)
		{
			return ((Task<StorageDevice>)result).Result;
		}

		public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "SavedGames", displayName, "Player" + ((int)playerIndex + 1));
			return Completed(new StorageContainer(path), callback, state);
		}

		public StorageContainer EndOpenContainer(IAsyncResult result)
		{
			return ((Task<StorageContainer>)result).Result;
		}

		// A finished operation, handed to the callback as XNA does.
		private static IAsyncResult Completed<T>(T value, AsyncCallback callback, object state)
		{
			TaskCompletionSource<T> source = new TaskCompletionSource<T>(state);
			source.SetResult(value);
			if (callback != null)
			{
				callback(source.Task);
			}
			return source.Task;
		}
	}

	/// <summary>
	/// A container is a folder; it is created when opened.
	/// </summary>
	public sealed class StorageContainer : IDisposable
	{
		private readonly string path;

		internal StorageContainer(string path)
		{
			this.path = path;
			Directory.CreateDirectory(path);
		}

		public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
		{
			return File.Open(Path.Combine(path, file), fileMode, fileAccess);
		}

		public Stream CreateFile(string file)
		{
			return File.Create(Path.Combine(path, file));
		}

		/// <summary>
		/// Files are written through at once, so there is nothing left to commit.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
