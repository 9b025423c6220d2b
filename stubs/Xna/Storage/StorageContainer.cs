// Stands in for XNA 4's Microsoft.Xna.Framework.Storage.StorageContainer: a container is the
// folder <storage root>/<display name>; its files and folders are real files and folders there.
// Paths may use '\' or '/' and may start with a separator; both mean a path inside the container.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageContainer : IDisposable
    {
        readonly StorageDevice device;
        readonly string displayName;
        readonly string folder;

        internal StorageContainer(StorageDevice device, string displayName)
        {
            this.device = device;
            this.displayName = displayName;
            folder = Path.Combine(StorageDevice.RootPath, displayName);
            Directory.CreateDirectory(folder);
        }

        public string DisplayName
        {
            get { return displayName; }
        }

        public StorageDevice StorageDevice
        {
            get { return device; }
        }

        public bool IsDisposed { get; private set; }

        string FullPath(string path)
        {
            if (IsDisposed)
                throw new ObjectDisposedException("StorageContainer");
            if (path == null)
                throw new ArgumentNullException("path");
            string relative = path.Replace('\\', '/').TrimStart('/');
            return Path.Combine(folder, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public bool DirectoryExists(string directory)
        {
            return Directory.Exists(FullPath(directory));
        }

        public void CreateDirectory(string directory)
        {
            Directory.CreateDirectory(FullPath(directory));
        }

        public bool FileExists(string file)
        {
            return File.Exists(FullPath(file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(FullPath(file));
        }

        public Stream CreateFile(string file)
        {
            return new FileStream(FullPath(file), FileMode.Create, FileAccess.ReadWrite);
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return new FileStream(FullPath(file), fileMode);
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return new FileStream(FullPath(file), fileMode, fileAccess);
        }

        public string[] GetFileNames()
        {
            string root = FullPath("");
            string[] files = Directory.GetFiles(root);
            for (int i = 0; i < files.Length; i++)
                files[i] = Path.GetRelativePath(root, files[i]);
            return files;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
