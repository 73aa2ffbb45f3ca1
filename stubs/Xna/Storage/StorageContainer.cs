// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Storage.StorageContainer), written from the game's callers.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A title's save folder, $HOME/SavedGames/&lt;title&gt; (HOME read at each open, so tests can
    /// point it at a temporary folder), as XNA used a folder under My Documents.
    /// </summary>
    public class StorageContainer : IDisposable
    {
        private string mPath;
        private bool mIsDisposed;

        internal StorageContainer(StorageDevice device, string titleName)
        {

            string home = Environment.GetEnvironmentVariable("HOME");
            if (string.IsNullOrEmpty(home))
                home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            mPath = System.IO.Path.Combine(home, "SavedGames", titleName);
            Directory.CreateDirectory(mPath);
        }

        public string Path
        {
            get { return mPath; }
        }

        public bool IsDisposed
        {
            get { return mIsDisposed; }
        }

        public void Dispose()
        {
            mIsDisposed = true;
        }
    }
}
