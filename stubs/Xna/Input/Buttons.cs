// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.Buttons), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Pad buttons as flags, for GamePadButtons and GamePadState's constructors.</summary>
    [Flags]
    public enum Buttons
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        LeftStick = 64,
        RightStick = 128,
        LeftShoulder = 256,
        RightShoulder = 512,
        A = 4096,
        B = 8192,
        X = 16384,
        Y = 32768
    }
}
