// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Content.ContentReader), written from the game's callers.
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>A BinaryReader over an asset's file; the game's readers take BaseStream as raw XML.</summary>
    public sealed class ContentReader : BinaryReader
    {
        private ContentManager mContentManager;
        private string mAssetName;

        internal ContentReader(ContentManager contentManager, Stream input, string assetName)
            : base(input)
        {
            mContentManager = contentManager;
            mAssetName = assetName;
        }

        public ContentManager ContentManager
        {
            get { return mContentManager; }
        }

        public string AssetName
        {
            get { return mAssetName; }
        }
    }
}
