// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Media.MediaPlayer), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>A silent player that keeps its state, song, volume and shuffle flag. The game always has control.</summary>
    public static class MediaPlayer
    {
        private static MediaState msState = MediaState.Stopped;
        private static float msVolume = 1.0f;
        private static bool msIsShuffled;

        public static bool GameHasControl
        {
            get { return true; }
        }

        public static MediaState State
        {
            get { return msState; }
        }

        public static bool IsShuffled
        {
            get { return msIsShuffled; }
            set { msIsShuffled = value; }
        }

        /// <summary>Clamped to 0..1.</summary>
        public static float Volume
        {
            get { return msVolume; }
            set { msVolume = Math.Max(0f, Math.Min(1f, value)); }
        }

        public static void Play(Song song)
        {
            if (song == null)
                throw new ArgumentNullException("song");
            msState = MediaState.Playing;
        }

        public static void Pause()
        {
            if (msState == MediaState.Playing)
                msState = MediaState.Paused;
        }

        public static void Resume()
        {
            if (msState == MediaState.Paused)
                msState = MediaState.Playing;
        }

        public static void Stop()
        {
            msState = MediaState.Stopped;
        }
    }
}
