/*
 * Round-trips files through StorageManager2. The tests save a Profile under a named container,
 * then load it back both by container and by plain file path. They also save into an already open
 * container by passing a null name, and check failures on missing files. Saves for player one land
 * under SavedGames/StorageTests/Player1 beside the test binary.
 */
using System;
using System.IO;
using System.Reflection;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Engine.Tests
{
    public class StorageTests
    {
        public class Profile
        {
            public string Name;
            public int Level;
        }

        StorageManager2 SM = StorageManager2.Inst;

        [Fact]
        public void SaveThenLoadFromStorageThroughAContainer()
        {
            StorageItem[] items = { new StorageItem("profile.xml", typeof(Profile), new Profile { Name = "Gimbal", Level = 3 }) };
            SM.Save(PlayerIndex.One, "StorageTests", ref items);

            string path = Path.Combine(AppContext.BaseDirectory, "SavedGames", "StorageTests", "Player1", "profile.xml");
            Assert.True(File.Exists(path));
            Profile loaded = (Profile)SM.LoadFromStorage(PlayerIndex.One, "StorageTests", "profile.xml", typeof(Profile));
            Assert.Equal("Gimbal", loaded.Name);
            Assert.Equal(3, loaded.Level);

            // LoadFromContent takes a file path instead of a player and container, so it reads the
            // saved file directly.
            Profile fromContent = (Profile)SM.LoadFromContent(path, typeof(Profile));
            Assert.Equal(3, fromContent.Level);
        }

        [Fact]
        public void WithoutAContainerNameTheOpenContainerIsUsedAndStaysOpen()
        {
            SM.OpenContainer("StorageTests", PlayerIndex.One);
            StorageItem[] items = { new StorageItem("a.xml", typeof(int), 5), new StorageItem("b.xml", typeof(string), "five") };
            // A null container name uses the container opened above, which stays open across both
            // loads until CloseContainer.
            SM.Save(PlayerIndex.One, null, ref items);
            Assert.Equal(5, SM.LoadFromStorage(PlayerIndex.One, null, "a.xml", typeof(int)));
            Assert.Equal("five", SM.LoadFromStorage(PlayerIndex.One, null, "b.xml", typeof(string)));
            SM.CloseContainer();
        }

        [Fact]
        public void MissingFilesThrowAndTheContainerIsClosed()
        {
            Assert.Throws<FileNotFoundException>(() => SM.LoadFromStorage(PlayerIndex.One, "StorageTests", "none.xml", typeof(int)));
            // The private _IsContainerOpen flag, read by reflection, is false after the failed
            // load, so a throwing load does not leave a container open.
            Assert.False((bool)typeof(StorageManager2).GetField("_IsContainerOpen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SM));
            Assert.Throws<FileNotFoundException>(() => SM.LoadFromContent("none.xml", typeof(int)));
        }
    }
}
