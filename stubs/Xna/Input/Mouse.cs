// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.Mouse), written from the game's callers.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Hands back the mouse state it holds: at (0, 0), nothing pressed, until SetState.</summary>
    public static class Mouse
    {
        private static MouseState msState = new MouseState();

        public static MouseState GetState()
        {
            return msState;
        }

        /// <summary>Moves the held cursor, keeping the buttons and wheel.</summary>
        public static void SetPosition(int x, int y)
        {
            msState = new MouseState(x, y, msState.ScrollWheelValue, msState.LeftButton, msState.MiddleButton,
                msState.RightButton, msState.XButton1, msState.XButton2);
        }

        /// <summary>Stand-in only: what GetState returns from now on.</summary>
        public static void SetState(MouseState state)
        {
            msState = state;
        }
    }
}
