// Stands in for XNA 4's picture library in Microsoft.Xna.Framework.Media (MediaLibrary.Pictures,
// PictureCollection), which MonoGame 3.8 lacks: the pictures are the image files in one
// folder, $XNA_PICTURES_ROOT when that environment variable is set, otherwise the user's
// pictures folder. MediaLibrary.Pictures is a C# extension property over MonoGame's MediaLibrary.
// jigimportscreen, the only reader, counts the pictures and opens none.
using System;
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

    public sealed class PictureCollection
    {
        static readonly string[] extensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };

        readonly int count;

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
            foreach (string file in Directory.GetFiles(folder))
                if (Array.IndexOf(extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    count++;
        }

        public int Count
        {
            get { return count; }
        }
    }
}
