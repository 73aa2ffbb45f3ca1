using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace LorlaRix.Sensor
{
    /// <summary>
    /// What SensorXNAKeyboard reports for a key.
    /// </summary>
    public enum KeyboardEvent
    {
        KeyDown,
        KeyUp
    }

    /// <summary>
    /// What SensorXNAMouse reports. MouseMoved is a move with no button held and MouseDragged a
    /// move with one held. MouseReleased completes a click.
    /// </summary>
    public enum MouseEvent
    {
        NoEvent,
        MouseMoved,
        MouseDragged,
        MouseButtonDown,
        MouseReleased,
        MouseScrolled
    }

    /// <summary>
    /// The button of a mouse event; None for moves with no button held and for the wheel.
    /// </summary>
    public enum MouseButtons
    {
        None,
        LeftButton,
        RightButton,
        MiddleButton
    }

    public delegate void KeyboardEventHandler(KeyboardEvent keyboardEvent, Keys key);
    public delegate void MouseEventHandler(MouseEvent mouseEvent, MouseButtons mouseButton);
    public delegate void GamePadConnectedEventHandler(PlayerIndex playerIndex);
    public delegate void GamePadDisconnectedEventHandler(PlayerIndex playerIndex);
}
