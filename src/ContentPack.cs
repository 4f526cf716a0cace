namespace Engine
{
	using System;
	using System.Collections.Generic;
	using Microsoft.Xna.Framework.Content;

	/// <summary>
	/// Groups assets under one ContentManager so they can be unloaded together.
	/// </summary>
	public class ContentPack
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public IList<string> Items { get; private set; }
		public ContentManager Content { get; private set; }
		public bool IsLoaded { get; private set; }

		private bool isDynamic;

		public ContentPack(int id, string name, IList<string> items, ContentManager content)
		{
			Id = id;
			Name = name;
			Items = items;
			Content = content;
			IsLoaded = false;

			// A null item list makes the pack dynamic: any asset name is accepted, and LoadAll
			// refuses to run.
			if (items == null)
			{
				isDynamic = true;
			}
		}

		public void Final()
		{
			Content.Dispose();
		}

		public T LoadItem<T>(string item)
		{
			// For a fixed list, names outside the list throw before the ContentManager is touched.
			if (!isDynamic && !Items.Contains(item))
			{
				throw new ContentLoadException(item + " does not belong to ContentPack " + Name);
			}

			if (isDynamic)
			{
				// Only dynamic packs are marked loaded here. A fixed pack loaded item by item
				// keeps IsLoaded false until LoadAll, and Unload releases its items all the same.
				IsLoaded = true;
			}

			return Content.Load<T>(item);
		}

		public void LoadAll<T>()
		{
			if (isDynamic)
			{
				throw new ContentLoadException("Cannot load all items in the ContentPack unless all items are predefined");
			}

			if (!IsLoaded)
			{
				foreach (string item in Items)
				{
					// Every item is loaded as the same type T.
					Content.Load<T>(item);
				}

				IsLoaded = true;
			}
		}

		public void Unload()
		{
			// A fixed pack may hold items loaded one by one while IsLoaded is false.
			if (IsLoaded || !isDynamic)
			{
				Content.Unload();
				IsLoaded = false;
			}
		}
	}
}
