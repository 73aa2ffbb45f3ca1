namespace LorlaRix.GUI
{
    /// <summary>
    /// What a Control reports through its ControlEvent. Enter is raised when the mouse comes over
    /// a control and when a frame moves focus to it; FocusOn is another name for Enter.
    /// </summary>
    public enum ControlEvents
    {
        Click,
        Scroll,
        Enter,
        Exit,
        FocusOn = Enter
    }

    public delegate void ControlEventHandler(Control sender, ControlEvents controlEvent);
}
