// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.GamePadState), written from the game's callers.
using ButtonFlags = Microsoft.Xna.Framework.Input.Buttons;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// One poll of a pad. The default value is a disconnected pad with everything released; the
    /// constructors make a connected one.
    /// </summary>
    public struct GamePadState
    {
        private GamePadThumbSticks mThumbSticks;
        private GamePadTriggers mTriggers;
        private GamePadButtons mButtons;
        private GamePadDPad mDPad;
        private bool mIsConnected;

        public GamePadState(GamePadThumbSticks thumbSticks, GamePadTriggers triggers, GamePadButtons buttons, GamePadDPad dPad)
        {
            mThumbSticks = thumbSticks;
            mTriggers = triggers;
            mButtons = buttons;
            mDPad = dPad;
            mIsConnected = true;
        }

        /// <summary>D-pad flags among the buttons set the D-pad.</summary>
        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger, params Buttons[] buttons)
        {
            Buttons all = 0;
            if (buttons != null)
            {
                foreach (Buttons b in buttons)
                    all |= b;
            }

            mThumbSticks = new GamePadThumbSticks(leftThumbStick, rightThumbStick);
            mTriggers = new GamePadTriggers(leftTrigger, rightTrigger);
            mButtons = new GamePadButtons(all);
            mDPad = new GamePadDPad(
                (all & ButtonFlags.DPadUp) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (all & ButtonFlags.DPadDown) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (all & ButtonFlags.DPadLeft) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (all & ButtonFlags.DPadRight) != 0 ? ButtonState.Pressed : ButtonState.Released);
            mIsConnected = true;
        }

        public GamePadThumbSticks ThumbSticks { get { return mThumbSticks; } }
        public GamePadTriggers Triggers { get { return mTriggers; } }
        public GamePadButtons Buttons { get { return mButtons; } }
        public GamePadDPad DPad { get { return mDPad; } }
        public bool IsConnected { get { return mIsConnected; } }
    }
}
