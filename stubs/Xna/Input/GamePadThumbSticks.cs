// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.GamePadThumbSticks), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Stick positions, each axis in -1..1 (up is positive Y).</summary>
    public struct GamePadThumbSticks
    {
        private Vector2 mLeft;
        private Vector2 mRight;

        public GamePadThumbSticks(Vector2 leftThumbstick, Vector2 rightThumbstick)
        {
            mLeft = Clamp(leftThumbstick);
            mRight = Clamp(rightThumbstick);
        }

        private static Vector2 Clamp(Vector2 v)
        {
            return new Vector2(Math.Max(-1f, Math.Min(1f, v.X)), Math.Max(-1f, Math.Min(1f, v.Y)));
        }

        public Vector2 Left { get { return mLeft; } }
        public Vector2 Right { get { return mRight; } }
    }
}
