// Stand-in for Microsoft.Xna.Framework.Storage (the Xbox storage devices): one always-connected
// device whose containers are real folders under the user's local application data
// (XDG_DATA_HOME on Linux), named after the game's assembly.
using System;
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public static readonly StorageDevice Default = new StorageDevice();

        public bool IsConnected => true;

        public StorageContainer OpenContainer(string titleName)
        {
            string game = (Assembly.GetEntryAssembly() ?? typeof(StorageDevice).Assembly).GetName().Name;
            string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), game, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path) { Path = path; }

        public string Path { get; }

        public void Dispose() { }
    }
}
