/*
 * Holds content packs keyed by integer id, each with its own XNA ContentManager rooted at
 * RootDirectory plus a subdirectory. Init must run first, since it creates the dictionary every
 * other method reads. AddPack registers packs; Load, LoadPack and UnloadPack forward to a pack by
 * id; Final disposes each pack's content manager.
 */
namespace Engine
{
	using System;
	using System.Collections.Generic;

	public class ContentManager2
	{
		private static ContentManager2 inst = new ContentManager2();

		/// <summary>
		/// Pack ids.
		/// </summary>
		public static class Directory
		{
			public const int Misc = 0;
		}

		public static ContentManager2 Inst
		{
			get { return inst; }
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public Dictionary<int, ContentPack> ContentPacks { get; private set; }
		public string RootDirectory { get; private set; }

		public void Init(IServiceProvider provider, string rootDir)
		{
			ServiceProvider = provider;
			ContentPacks = new Dictionary<int, ContentPack>();
			RootDirectory = rootDir;
		}

		public void Final()
		{
			foreach (ContentPack c in ContentPacks.Values)
			{
				c.Final();
			}
		}

		public void AddPack(int id, string name, IList<string> items, string subDir)
		{
			// The subdirectory is joined by plain string concatenation, so any path separator must
			// already be in rootDir or subDir; reusing an id makes Dictionary.Add throw.
			ContentPack cp = new ContentPack(id, name, items, new Microsoft.Xna.Framework.Content.ContentManager(ServiceProvider, RootDirectory + subDir));
			ContentPacks.Add(id, cp);
		}

		public T Load<T>(int packId, string item)
		{
			// An id that was never added throws KeyNotFoundException from the indexer.
			return ContentPacks[packId].LoadItem<T>(item);
		}

		public void LoadPack<T>(int id)
		{
			ContentPacks[id].LoadAll<T>();
		}

		public void UnloadPack(int id)
		{
			ContentPacks[id].Unload();
		}

		public void Print()
		{
			foreach (KeyValuePair<int, ContentPack> pair in ContentPacks)
			{
				if (pair.Value.IsLoaded)
				{
					Console.Write(pair.Value.Name);
					Console.WriteLine();
				}
				
			}
		}
	}
}
