// Stand-in for Microsoft.Xna.Framework.Storage (the Xbox 360 storage device), which MonoGame does not
// have. There is one device, the home folder: a container is the folder SavedGames/<titleName> under it,
// as XNA on Windows kept saved games under the documents folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get; internal set; } = true;

        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "SavedGames", titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        internal StorageContainer(string path)
        {
            Path = path;
        }

        public void Dispose()
        {
        }
    }
}
