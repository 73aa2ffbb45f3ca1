using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace LorlaRix.Sensor
{
    /// <summary>
    /// Static class holding the keyboard state of this update and the last one. Update raises
    /// ProcessKeyboardEvent for each key that went down (KeyDown) or up (KeyUp) since the last
    /// update.
    /// </summary>
    public static class SensorXNAKeyboard
    {
        private static KeyboardState mCurrentState;
        private static KeyboardState mPreviousState;
        private static Keys mLastKeyPressed = Keys.None;

        /// <summary>
        /// Subscribers stay attached across Init calls.
        /// </summary>
        public static event KeyboardEventHandler ProcessKeyboardEvent;

        /// <summary>
        /// The key that went down in the last update (the last one listed when several did), or
        /// Keys.None when none did. It is already set when ProcessKeyboardEvent is raised.
        /// </summary>
        public static Keys LastKeyPressed
        {
            get { return mLastKeyPressed; }
        }

        public static bool IsAltDown
        {
            get { return mCurrentState.IsKeyDown(Keys.LeftAlt) || mCurrentState.IsKeyDown(Keys.RightAlt); }
        }

        public static bool IsShiftDown
        {
            get { return mCurrentState.IsKeyDown(Keys.LeftShift) || mCurrentState.IsKeyDown(Keys.RightShift); }
        }

        public static bool IsLeftControlDown
        {
            get { return mCurrentState.IsKeyDown(Keys.LeftControl); }
        }

        /// <summary>
        /// Reads the keyboard into both states, so keys already held report no edge.
        /// </summary>
        public static void Init()
        {
            mCurrentState = Keyboard.GetState();
            mPreviousState = mCurrentState;
            mLastKeyPressed = Keys.None;
        }

        public static void Update()
        {
            mPreviousState = mCurrentState;
            mCurrentState = Keyboard.GetState();

            List<Keys> pressedKeys = new List<Keys>();
            foreach (Keys key in mCurrentState.GetPressedKeys())
            {
                if (mPreviousState.IsKeyUp(key))
                    pressedKeys.Add(key);
            }
            mLastKeyPressed = pressedKeys.Count > 0 ? pressedKeys[pressedKeys.Count - 1] : Keys.None;

            if (ProcessKeyboardEvent == null)
                return;

            foreach (Keys key in pressedKeys)
                ProcessKeyboardEvent(KeyboardEvent.KeyDown, key);
            foreach (Keys key in mPreviousState.GetPressedKeys())
            {
                if (mCurrentState.IsKeyUp(key))
                    ProcessKeyboardEvent(KeyboardEvent.KeyUp, key);
            }
        }

        public static bool IsKeyDown(Keys key)
        {
            return mCurrentState.IsKeyDown(key);
        }

        /// <summary>
        /// True when the key was up in the last update's state.
        /// </summary>
        public static bool WasKeyUp(Keys key)
        {
            return mPreviousState.IsKeyUp(key);
        }

        /// <summary>
        /// True only on the update the key goes down.
        /// </summary>
        public static bool WasKeyJustPressed(Keys key)
        {
            return mPreviousState.IsKeyUp(key) && mCurrentState.IsKeyDown(key);
        }
    }
}
