using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace LorlaRix.Sensor
{
    /// <summary>
    /// What SensorXNAKeyboard reports for a key. KeyboardEventDown is another name for KeyDown.
    /// </summary>
    public enum KeyboardEvent
    {
        KeyDown,
        KeyUp,
        KeyboardEventDown = KeyDown
    }

    /// <summary>
    /// What SensorXNAMouse reports. MouseMoved is a move with no button held and MouseDragged a
    /// move with one held. MouseDown and MouseEventDown are other names for MouseButtonDown;
    /// MouseClick is MouseReleased, which completes a click.
    /// </summary>
    public enum MouseEvent
    {
        NoEvent,
        MouseMoved,
        MouseDragged,
        MouseButtonDown,
        MouseReleased,
        MouseScrolled,
        MouseDown = MouseButtonDown,
        MouseEventDown = MouseButtonDown,
        MouseClick = MouseReleased
    }

    /// <summary>
    /// The button of a mouse event; None for moves with no button held and for the wheel. Left is
    /// another name for LeftButton.
    /// </summary>
    public enum MouseButtons
    {
        None,
        LeftButton,
        RightButton,
        MiddleButton,
        Left = LeftButton
    }

    public delegate void KeyboardEventHandler(KeyboardEvent keyboardEvent, Keys key);
    public delegate void MouseEventHandler(MouseEvent mouseEvent, MouseButtons mouseButton);
    public delegate void GamePadConnectedEventHandler(PlayerIndex playerIndex);
    public delegate void GamePadDisconnectedEventHandler(PlayerIndex playerIndex);
}
