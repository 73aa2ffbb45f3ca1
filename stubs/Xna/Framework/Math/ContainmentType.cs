// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.ContainmentType), written from the game's callers.
namespace Microsoft.Xna.Framework
{
    public enum ContainmentType
    {
        Disjoint = 0,
        Contains = 1,
        Intersects = 2,
    }
}
