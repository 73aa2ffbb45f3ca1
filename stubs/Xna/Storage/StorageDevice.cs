// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Storage.StorageDevice), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>The user's home folder as a storage device; always connected.</summary>
    public sealed class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>The folder $HOME/SavedGames/&lt;titleName&gt;, created if missing.</summary>
        public StorageContainer OpenContainer(string titleName)
        {
            if (string.IsNullOrEmpty(titleName))
                throw new ArgumentNullException("titleName");
            return new StorageContainer(this, titleName);
        }
    }
}
