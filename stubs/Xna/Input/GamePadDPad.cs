// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.GamePadDPad), written from the game's callers.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>The four directions of a pad's D-pad.</summary>
    public struct GamePadDPad
    {
        private ButtonState mUp;
        private ButtonState mDown;
        private ButtonState mLeft;
        private ButtonState mRight;

        public GamePadDPad(ButtonState upValue, ButtonState downValue, ButtonState leftValue, ButtonState rightValue)
        {
            mUp = upValue;
            mDown = downValue;
            mLeft = leftValue;
            mRight = rightValue;
        }

        public ButtonState Up { get { return mUp; } }
        public ButtonState Down { get { return mDown; } }
        public ButtonState Left { get { return mLeft; } }
        public ButtonState Right { get { return mRight; } }
    }
}
