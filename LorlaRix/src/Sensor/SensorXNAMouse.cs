using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace LorlaRix.Sensor
{
    /// <summary>
    /// Static class holding the mouse state of this update and the last one. Positions are given in
    /// pixels of GameCore's fixed drawing area: window pixels are scaled by the fixed size over the
    /// back buffer size passed to Init. Update raises ProcessMouseEvent for a move, then for each
    /// button pressed or released, then for a wheel turn.
    /// </summary>
    public static class SensorXNAMouse
    {
        private static MouseState mCurrentState;
        private static MouseState mPreviousState;
        private static int mBackBufferWidth;
        private static int mBackBufferHeight;
        private static Screen mCurrentScreen;

        /// <summary>
        /// Subscribers stay attached across Init calls.
        /// </summary>
        public static event MouseEventHandler ProcessMouseEvent;

        /// <summary>
        /// The screen handling the mouse at the moment, if any; kept for the game to set and read.
        /// </summary>
        public static Screen CurrentScreen
        {
            get { return mCurrentScreen; }
            set { mCurrentScreen = value; }
        }

        public static int MouseXPosition
        {
            get { return mBackBufferWidth > 0 ? mCurrentState.X * GameCore.mFixedDrawingWidth / mBackBufferWidth : mCurrentState.X; }
        }

        public static int MouseYPosition
        {
            get { return mBackBufferHeight > 0 ? mCurrentState.Y * GameCore.mFixedDrawingHeight / mBackBufferHeight : mCurrentState.Y; }
        }

        public static bool IsLeftMouseButtonDown
        {
            get { return mCurrentState.LeftButton == ButtonState.Pressed; }
        }

        /// <summary>
        /// Records the back buffer size and reads the mouse into both states, so nothing held
        /// reports an edge.
        /// </summary>
        public static void Init(int backBufferWidth, int backBufferHeight)
        {
            mBackBufferWidth = backBufferWidth;
            mBackBufferHeight = backBufferHeight;
            mCurrentState = Mouse.GetState();
            mPreviousState = mCurrentState;
        }

        public static void Update(GameTime gameTime)
        {
            mPreviousState = mCurrentState;
            mCurrentState = Mouse.GetState();

            if (ProcessMouseEvent == null)
                return;

            if (mCurrentState.X != mPreviousState.X || mCurrentState.Y != mPreviousState.Y)
            {
                // A move carries the button held during it, the left one first.
                MouseButtons heldButton = MouseButtons.None;
                if (mCurrentState.LeftButton == ButtonState.Pressed)
                    heldButton = MouseButtons.LeftButton;
                else if (mCurrentState.RightButton == ButtonState.Pressed)
                    heldButton = MouseButtons.RightButton;
                else if (mCurrentState.MiddleButton == ButtonState.Pressed)
                    heldButton = MouseButtons.MiddleButton;
                ProcessMouseEvent(heldButton == MouseButtons.None ? MouseEvent.MouseMoved : MouseEvent.MouseDragged, heldButton);
            }

            RaiseButtonEvent(mPreviousState.LeftButton, mCurrentState.LeftButton, MouseButtons.LeftButton);
            RaiseButtonEvent(mPreviousState.RightButton, mCurrentState.RightButton, MouseButtons.RightButton);
            RaiseButtonEvent(mPreviousState.MiddleButton, mCurrentState.MiddleButton, MouseButtons.MiddleButton);

            if (mCurrentState.ScrollWheelValue != mPreviousState.ScrollWheelValue)
                ProcessMouseEvent(MouseEvent.MouseScrolled, MouseButtons.None);
        }

        private static void RaiseButtonEvent(ButtonState previous, ButtonState current, MouseButtons button)
        {
            if (ProcessMouseEvent == null)
                return;
            if (previous == ButtonState.Released && current == ButtonState.Pressed)
                ProcessMouseEvent(MouseEvent.MouseButtonDown, button);
            else if (previous == ButtonState.Pressed && current == ButtonState.Released)
                ProcessMouseEvent(MouseEvent.MouseReleased, button);
        }
    }
}
