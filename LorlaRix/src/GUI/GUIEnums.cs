namespace LorlaRix.GUI
{
    public enum TextAlign
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// How a Label breaks its text: None keeps one line, Auto wraps words to the label's width and
    /// Manual breaks only at '\n'.
    /// </summary>
    public enum NewLineMode
    {
        None,
        Auto,
        Manual
    }

    public enum TrackBarFillDirection
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    }

    /// <summary>
    /// Horizontal is the default, which is what a ColorSelector uses.
    /// </summary>
    public enum ColorSelectorOrientation
    {
        Horizontal,
        Vertical
    }
}
