// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Audio.SoundBank), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>A sound bank that opens no file; every cue name exists and plays nothing.</summary>
    public class SoundBank : IDisposable
    {

        public SoundBank(AudioEngine audioEngine, string filename)
        {
            if (audioEngine == null)
                throw new ArgumentNullException("audioEngine");
        }

        /// <summary>A new cue, prepared and not yet playing.</summary>
        public Cue GetCue(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            return new Cue(name);
        }

        /// <summary>Fire and forget: nothing is heard and nothing is kept.</summary>
        public void PlayCue(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
        }

        public void Dispose()
        {
        }
    }
}
