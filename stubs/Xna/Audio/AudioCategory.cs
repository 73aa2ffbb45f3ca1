// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Audio.AudioCategory), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// A handle to a named category of its engine (a struct, as in XNA); the volume is kept in
    /// the engine, so every copy sees it.
    /// </summary>
    public struct AudioCategory
    {
        private AudioEngine mEngine;
        private string mName;

        internal AudioCategory(AudioEngine engine, string name)
        {
            mEngine = engine;
            mName = name;
        }

        public void SetVolume(float volume)
        {
            if (volume < 0f)
                throw new ArgumentOutOfRangeException("volume");
            if (mEngine != null)
                mEngine.SetVolume(mName, volume);
        }
    }
}
