// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.ButtonState), written from the game's callers.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Released is 0, so a default state reads Released.</summary>
    public enum ButtonState
    {
        Released = 0,
        Pressed = 1
    }
}
