// Stands in for XNA 4's picture library in Microsoft.Xna.Framework.Media (MediaLibrary.Pictures,
// PictureCollection, Picture), which MonoGame 3.8 lacks: the pictures are the image files in one
// folder, $XNA_PICTURES_ROOT when that environment variable is set, otherwise the user's
// pictures folder. MediaLibrary.Pictures is a C# extension property over MonoGame's MediaLibrary.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaLibraryPictures
    {
        extension(MediaLibrary library)
        {
            public PictureCollection Pictures
            {
                get { return new PictureCollection(PictureCollection.RootPath); }
            }
        }
    }

    public sealed class PictureCollection : IEnumerable<Picture>, IDisposable
    {
        static readonly string[] extensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };

        readonly List<Picture> pictures = new List<Picture>();

        internal static string RootPath
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("XNA_PICTURES_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                return root;
            }
        }

        internal PictureCollection(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return;
            List<string> files = new List<string>(Directory.GetFiles(folder));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
                if (Array.IndexOf(extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    pictures.Add(new Picture(file));
        }

        public int Count
        {
            get { return pictures.Count; }
        }

        public Picture this[int index]
        {
            get { return pictures[index]; }
        }

        public IEnumerator<Picture> GetEnumerator()
        {
            return pictures.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return pictures.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public sealed class Picture
    {
        readonly string path;

        internal Picture(string path)
        {
            this.path = path;
        }

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(path); }
        }

        public Stream GetImage()
        {
            return File.OpenRead(path);
        }
    }
}
