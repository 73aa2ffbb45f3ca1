// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.KeyboardState), written from the game's callers.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>The keys held down in one poll; the default value has none.</summary>
    public struct KeyboardState
    {
        private Keys[] mPressed;

        public KeyboardState(params Keys[] keys)
        {
            List<Keys> pressed = new List<Keys>();
            if (keys != null)
            {
                foreach (Keys key in keys)
                {
                    if (key != Keys.None && !pressed.Contains(key))
                        pressed.Add(key);
                }
            }
            mPressed = pressed.ToArray();
        }

        public bool IsKeyDown(Keys key)
        {
            return mPressed != null && System.Array.IndexOf(mPressed, key) >= 0;
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }

        public Keys[] GetPressedKeys()
        {
            return mPressed == null ? new Keys[0] : (Keys[])mPressed.Clone();
        }
    }
}
