// Stands in for XNA 4's Microsoft.Xna.Framework.Storage.StorageDevice (a console storage device):
// one device backed by a folder on disk. The folder is $XNA_STORAGE_ROOT when that environment
// variable is set (tests point it at a temporary folder), otherwise "XnaStorage" under the user's
// local application data folder. The selector shows nothing and picks that device at once.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        StorageDevice()
        {
        }

        internal static string RootPath
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "XnaStorage");
                return root;
            }
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return StubAsyncResult.Run(() => new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return StubAsyncResult.End<StorageDevice>(result);
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            if (string.IsNullOrEmpty(displayName))
                throw new ArgumentNullException("displayName");
            return StubAsyncResult.Run(() => new StorageContainer(displayName), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return StubAsyncResult.End<StorageContainer>(result);
        }
    }
}
