// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.PlayerIndex), written from the game's callers.

namespace Microsoft.Xna.Framework
{
    /// <summary>Controller slot; the game casts it to and from int array indices.</summary>
    public enum PlayerIndex
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3
    }
}
