// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Media.Song), written from the game's callers.

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>An empty song; ContentManager.Load&lt;Song&gt; makes one without opening a file.</summary>
    public sealed class Song
    {

        internal Song(string name)
        {
        }
    }
}
