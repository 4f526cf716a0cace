/*
 * Bundles a file name, the Type describing its data, and the data object into one record.
 */
using System;

namespace Engine {
	public class StorageItem {
		public string Filename { get; private set; }
		public Type DataType { get; private set; }
		/// <summary>
		/// Only Data can be replaced from outside the class after construction.
		/// </summary>
		public Object Data { get; set; }

		public StorageItem(string filename, Type dataType, Object data) {
			Filename = filename;
			DataType = dataType;
			Data = data;
		}
	}
}
