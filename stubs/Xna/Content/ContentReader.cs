// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Content.ContentReader), written from the game's callers.
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>A BinaryReader over an asset's file; the game's readers take BaseStream as raw XML.</summary>
    public sealed class ContentReader : BinaryReader
    {

        internal ContentReader(ContentManager contentManager, Stream input, string assetName)
            : base(input)
        {
        }
    }
}
