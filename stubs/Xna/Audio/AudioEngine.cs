// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Audio.AudioEngine), written from the game's callers.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>An XACT engine that opens no file and plays nothing; it keeps category volumes.</summary>
    public class AudioEngine : IDisposable
    {
        private Dictionary<string, float> mCategoryVolumes = new Dictionary<string, float>();

        public AudioEngine(string settingsFile)
        {
            if (settingsFile == null)
                throw new ArgumentNullException("settingsFile");
        }

        public AudioCategory GetCategory(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (!mCategoryVolumes.ContainsKey(name))
                mCategoryVolumes[name] = 1.0f;
            return new AudioCategory(this, name);
        }

        public void Update()
        {
        }

        public void Dispose()
        {
        }

        internal void SetVolume(string category, float volume)
        {
            mCategoryVolumes[category] = volume;
        }
    }
}
