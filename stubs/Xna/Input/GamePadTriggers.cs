// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.GamePadTriggers), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Trigger positions in 0..1.</summary>
    public struct GamePadTriggers
    {
        private float mLeft;
        private float mRight;

        public GamePadTriggers(float leftTrigger, float rightTrigger)
        {
            mLeft = Math.Max(0f, Math.Min(1f, leftTrigger));
            mRight = Math.Max(0f, Math.Min(1f, rightTrigger));
        }

        public float Left { get { return mLeft; } }
        public float Right { get { return mRight; } }
    }
}
