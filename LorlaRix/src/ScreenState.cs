namespace LorlaRix
{
    /// <summary>
    /// Transition states of a Screen. The game names some of them differently; each such name is
    /// the same value: TransitionOn and FadeOut are Opening (the game advances a fading screen with
    /// UpdateOpening while its save prompt holds the screen's own update), IsActive and Active are
    /// Opened.
    /// </summary>
    public enum ScreenState
    {
        Opening,
        Opened,
        Closing,
        Closed,
        TransitionOn = Opening,
        FadeOut = Opening,
        IsActive = Opened,
        Active = Opened
    }
}
