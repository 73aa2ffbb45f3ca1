// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.GamePadButtons), written from the game's callers.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>The face, shoulder, stick and menu buttons of a pad.</summary>
    public struct GamePadButtons
    {
        private Buttons mButtons;

        public GamePadButtons(Buttons buttons)
        {
            mButtons = buttons;
        }

        private ButtonState Get(Buttons button)
        {
            return (mButtons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }

        public ButtonState A { get { return Get(Buttons.A); } }
        public ButtonState B { get { return Get(Buttons.B); } }
        public ButtonState X { get { return Get(Buttons.X); } }
        public ButtonState Y { get { return Get(Buttons.Y); } }
        public ButtonState Back { get { return Get(Buttons.Back); } }
        public ButtonState Start { get { return Get(Buttons.Start); } }
        public ButtonState LeftShoulder { get { return Get(Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return Get(Buttons.RightShoulder); } }
        public ButtonState LeftStick { get { return Get(Buttons.LeftStick); } }
        public ButtonState RightStick { get { return Get(Buttons.RightStick); } }
    }
}
