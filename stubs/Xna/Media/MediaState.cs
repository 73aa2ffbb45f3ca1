// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Media.MediaState), written from the game's callers.

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped = 0,
        Playing = 1,
        Paused = 2
    }
}
