namespace LorlaRix
{
    /// <summary>
    /// Transition states of a Screen.
    /// </summary>
    public enum ScreenState
    {
        Opening,
        Opened,
        Closing,
        Closed
    }
}
