// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Audio.WaveBank), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>A wave bank that opens no file.</summary>
    public class WaveBank : IDisposable
    {

        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            if (audioEngine == null)
                throw new ArgumentNullException("audioEngine");
        }

        public void Dispose()
        {
        }
    }
}
