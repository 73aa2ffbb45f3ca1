// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.Input.GamePad), written from the game's callers.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Hands back the state it holds for each pad. Pad One starts connected and idle, the others
    /// disconnected. SetState is stand-in-only (tests and the console driver use it).
    /// </summary>
    public static class GamePad
    {
        private static GamePadState[] msStates = new GamePadState[4];

        static GamePad()
        {
            msStates[(int)PlayerIndex.One] = new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f);
        }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return msStates[(int)playerIndex];
        }

        /// <summary>Stand-in only: what GetState returns for this pad from now on.</summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            msStates[(int)playerIndex] = state;
        }

        /// <summary>There are no motors; returns whether the pad is connected.</summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return msStates[(int)playerIndex].IsConnected;
        }
    }
}
