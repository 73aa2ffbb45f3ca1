// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Content.ContentLoadException), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>Thrown by ContentManager.Load when an asset cannot be found or made.</summary>
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }
}
