// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Audio.AudioStopOptions), written from the game's callers.

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        Immediate = 1
    }
}
