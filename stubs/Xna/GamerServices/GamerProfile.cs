// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GamerServices.GamerProfile), written from the game's callers.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>A gamer's profile; it has no picture.</summary>
    public sealed class GamerProfile
    {
        internal GamerProfile()
        {
        }

        public Texture2D GamerPicture
        {
            get { return null; }
        }
    }
}
