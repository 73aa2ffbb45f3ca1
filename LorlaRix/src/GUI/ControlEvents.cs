namespace LorlaRix.GUI
{
    /// <summary>
    /// What a Control reports through its ControlEvent. Enter is raised when the mouse comes over
    /// a control and when a frame moves focus to it.
    /// </summary>
    public enum ControlEvents
    {
        Click,
        Scroll,
        Enter,
        Exit
    }

    public delegate void ControlEventHandler(Control sender, ControlEvents controlEvent);
}
