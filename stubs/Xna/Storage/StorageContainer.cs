// Stands in for XNA 4's Microsoft.Xna.Framework.Storage.StorageContainer: a container is the
// folder <storage root>/<display name>; its files and folders are real files and folders there.
// Paths may use '\' or '/' and may start with a separator; both mean a path inside the container.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;
        bool disposed;

        internal StorageContainer(string displayName)
        {
            folder = Path.Combine(StorageDevice.RootPath, displayName);
            Directory.CreateDirectory(folder);
        }

        string FullPath(string path)
        {
            if (disposed)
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

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return new FileStream(FullPath(file), fileMode);
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return new FileStream(FullPath(file), fileMode, fileAccess);
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
