// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.Keyboard), written from the game's callers.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Hands back the keyboard state it holds; nothing is pressed until SetState.</summary>
    public static class Keyboard
    {
        private static KeyboardState msState = new KeyboardState();

        public static KeyboardState GetState()
        {
            return msState;
        }

        /// <summary>Stand-in only: what GetState returns from now on.</summary>
        public static void SetState(KeyboardState state)
        {
            msState = state;
        }
    }
}
