// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Audio.Cue), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// A silent cue that keeps XACT's state: playing from Play until Stop (a paused cue is still
    /// playing, and paused), and, once stopped, it cannot be played again.
    /// </summary>
    public class Cue : IDisposable
    {
        private bool mPlayed;
        private bool mPaused;
        private bool mStopped;

        internal Cue(string name)
        {
        }

        public bool IsPlaying
        {
            get { return mPlayed && !mStopped; }
        }

        public bool IsPaused
        {
            get { return mPaused && !mStopped; }
        }

        public bool IsStopped
        {
            get { return mStopped; }
        }

        public void Play()
        {
            if (mPlayed || mStopped)
                throw new InvalidOperationException("The cue has already been played; get a new cue from the sound bank.");
            mPlayed = true;
        }

        public void Pause()
        {
            if (IsPlaying)
                mPaused = true;
        }

        public void Resume()
        {
            mPaused = false;
        }

        public void Stop(AudioStopOptions options)
        {
            mStopped = true;
            mPaused = false;
        }

        public void Dispose()
        {
        }
    }
}
