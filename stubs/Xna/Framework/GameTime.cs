// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GameTime), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>Real and game time of one frame, with XNA 3.1's constructor order.</summary>
    public class GameTime
    {
        private TimeSpan mElapsedRealTime;
        private TimeSpan mTotalGameTime;
        private TimeSpan mElapsedGameTime;

        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            mElapsedRealTime = elapsedRealTime;
            mTotalGameTime = totalGameTime;
            mElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedRealTime
        {
            get { return mElapsedRealTime; }
        }

        public TimeSpan TotalGameTime
        {
            get { return mTotalGameTime; }
        }

        public TimeSpan ElapsedGameTime
        {
            get { return mElapsedGameTime; }
        }
    }
}
