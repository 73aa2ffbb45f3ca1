// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.MouseState), written from the game's callers.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Cursor position, wheel and buttons of one poll.</summary>
    public struct MouseState
    {
        private int mX;
        private int mY;
        private int mScrollWheelValue;
        private ButtonState mLeftButton;
        private ButtonState mMiddleButton;
        private ButtonState mRightButton;
        private ButtonState mXButton1;
        private ButtonState mXButton2;

        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton,
            ButtonState rightButton, ButtonState xButton1, ButtonState xButton2)
        {
            mX = x;
            mY = y;
            mScrollWheelValue = scrollWheel;
            mLeftButton = leftButton;
            mMiddleButton = middleButton;
            mRightButton = rightButton;
            mXButton1 = xButton1;
            mXButton2 = xButton2;
        }

        public int X { get { return mX; } }
        public int Y { get { return mY; } }
        public int ScrollWheelValue { get { return mScrollWheelValue; } }
        public ButtonState LeftButton { get { return mLeftButton; } }
        public ButtonState MiddleButton { get { return mMiddleButton; } }
        public ButtonState RightButton { get { return mRightButton; } }
        public ButtonState XButton1 { get { return mXButton1; } }
        public ButtonState XButton2 { get { return mXButton2; } }
    }
}
