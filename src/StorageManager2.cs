/*
 * Reads and writes XML-serialized objects through an XNA storage container, and reads them from
 * plain files. LoadFromStorage and Save first open the named container when one is given, which
 * blocks until a player is signed in and a connected device is chosen, and close it afterwards.
 * Passing null uses the container already held in Container, so OpenContainer must have run
 * before. LoadFromContent reads a file path directly, outside storage.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
   
namespace Engine
{
	/// <summary>
	/// Provides methods to save and read an object from storage device.
	/// </summary>
	public sealed class StorageManager2
	{ 
		private static StorageManager2 instance = new StorageManager2();

	    public StorageDevice Device
	    {
			get; private set;
	    }

	    public StorageContainer Container
	    {
	        get;
	        private set;
	    }

	    private bool _IsDeviceSelected = false;
	    private bool _IsContainerOpen = false;

	    private const int GuideWaitTime = 2000;

		public static StorageManager2 Inst
		{
			get
			{
				return(instance);
			}
		}

	    /// <summary>
	    /// dataType is the type given to XmlSerializer, and the caller casts the returned object
	    /// back to it.
	    /// </summary>
	    public object LoadFromStorage(PlayerIndex playerIndex, string containerToOpen, string filename, Type dataType)
	    {
			if (containerToOpen != null)
			{
		    	OpenContainer(containerToOpen, playerIndex);
			}

	        object returnObj;
	        // FileMode.Open throws if the file does not exist in the container; a container opened
	        // here is closed all the same.
	        try
	        {
	            using (Stream stream = Container.OpenFile(filename, FileMode.Open, FileAccess.Read))
	            {
	                XmlSerializer serializer = new XmlSerializer(dataType);
	                returnObj = serializer.Deserialize(stream);
	                stream.Close();
	            }
	        }
	        finally
	        {
				if (containerToOpen != null)
				{
			    	CloseContainer();
				}
	        }

	        return returnObj;
	    }

		public object LoadFromContent(string filename, Type dataType)
		{
			object returnObj;
			
			using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				XmlSerializer serializer = new XmlSerializer(dataType);
				returnObj = serializer.Deserialize(stream);
				stream.Close();
			}

			return returnObj;
		}

	    public void Save(PlayerIndex playerIndex, string containerToOpen, ref StorageItem[] items)
	    {
	    	if (containerToOpen != null)
			{
		    	OpenContainer(containerToOpen, playerIndex);
			}

	        // A container opened here is closed, and what was written committed, even when an
	        // item fails to serialize.
	        try
	        {
	            for(int i = 0; i < items.Length; ++i)
	            {
	                // Each item goes to its own file with a serializer for its own DataType; if
	                // one throws, the loop stops and the items before it are already written.
	                using (Stream stream = Container.CreateFile(items[i].Filename))
	                {
	                    XmlSerializer serializer = new XmlSerializer(items[i].DataType);
	                    serializer.Serialize(stream, items[i].Data);
	                    stream.Close();
	                }
	            }
	        }
	        finally
	        {
	            if (containerToOpen != null)
				{
			    	CloseContainer();
				}
	        }
	    }

		public void SignIn(PlayerIndex playerIndex, bool liveOnly)
		{
			// The sign-in screen is shown only while no other Guide screen is visible.
			if (!Guide.IsVisible)
			{
				Guide.ShowSignIn(1, liveOnly);
			}
		}

		private void WaitForSignIn(PlayerIndex playerIndex)
		{
			// Keeps calling SignIn until the player at playerIndex is signed in; while the Guide
			// is up, each pass does nothing, so the loop spins until sign-in ends.
			while (Gamer.SignedInGamers[playerIndex] == null)
			{
				SignIn(playerIndex, false);
			}
		}

		public void SelectDevice(PlayerIndex playerIndex)
		{
			if (!Guide.IsVisible)
			{
 				// The async selector is waited on at once, which blocks the calling thread until
 				// the player picks a device; Device can come back null if none is chosen, and
 				// WaitForDeviceSelect then retries.
 				IAsyncResult result = StorageDevice.BeginShowSelector(playerIndex, null, null);
 				result.AsyncWaitHandle.WaitOne();
 				Device = StorageDevice.EndShowSelector(result);
 				result.AsyncWaitHandle.Close();
 				_IsDeviceSelected = true;
			}
		}
		
		private void WaitForDeviceSelect(PlayerIndex playerIndex)
		{
			// Repeats selection until a device exists and is connected.
			while(Device == null || !Device.IsConnected)
			{
				SelectDevice(playerIndex);
			}
		}

	    public void OpenContainer(string containerName, PlayerIndex playerIndex)
	    {
	        WaitForSignIn(playerIndex);
	        WaitForDeviceSelect(playerIndex);
			
			// Opening is also made synchronous by waiting on the async handle before
			// EndOpenContainer.
			IAsyncResult result = Device.BeginOpenContainer(containerName, null, null);
	        result.AsyncWaitHandle.WaitOne();
	        Container = Device.EndOpenContainer(result);
	        result.AsyncWaitHandle.Close();
	        
	        _IsContainerOpen = true;	
	    }

	    public void CloseContainer()
	    {
	        // Container keeps referring to the disposed object until the next OpenContainer
	        // replaces it.
	        Container.Dispose();
	        _IsContainerOpen = false;
	    }
	}
}
