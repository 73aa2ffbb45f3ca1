// Stand-in for XNA Framework 3.1: console driving of pad One inside Game.Run(), no XNA type of its own.
using System;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Keys typed at the console press pad One's controls, each held 0.2 s: arrows = left stick
    /// and D-pad, a/b/x/y = A/B/X/Y, Enter = Start, Backspace = Back, q/e = shoulders, z/c =
    /// triggers. Does nothing when input is redirected or there is no console.
    /// </summary>
    internal class ConsolePadDriver
    {
        private enum Control { Left, Right, Up, Down, A, B, X, Y, Start, Back, LeftShoulder, RightShoulder, LeftTrigger, RightTrigger, Count }

        private bool mActive;
        private int mHoldTicks;
        private int[] mTicksLeft = new int[(int)Control.Count];

        internal ConsolePadDriver(TimeSpan tickLength)
        {
            mHoldTicks = Math.Max(1, (int)Math.Round(0.2 / tickLength.TotalSeconds));
            try
            {
                mActive = !Console.IsInputRedirected;
            }
            catch (Exception)
            {
                mActive = false;
            }
        }

        /// <summary>Reads the keys typed since the last call and sets pad One's state.</summary>
        internal void Poll()
        {
            if (!mActive)
                return;

            for (int i = 0; i < mTicksLeft.Length; i++)
            {
                if (mTicksLeft[i] > 0)
                    mTicksLeft[i]--;
            }

            try
            {
                while (Console.KeyAvailable)
                    Press(Console.ReadKey(true).Key);
            }
            catch (Exception)
            {
                // No console to read from after all; stop driving the pad.
                mActive = false;
                return;
            }

            // XNA's GamePad has no SetState, and its GetState reads the connected controller; in
            // this stub, pad One's state is instead whatever this driver last set.
            GamePad.SetState(PlayerIndex.One, BuildState());
        }

        private void Press(ConsoleKey key)
        {
            switch (key)
            {
                case ConsoleKey.LeftArrow: Hold(Control.Left); break;
                case ConsoleKey.RightArrow: Hold(Control.Right); break;
                case ConsoleKey.UpArrow: Hold(Control.Up); break;
                case ConsoleKey.DownArrow: Hold(Control.Down); break;
                case ConsoleKey.A: Hold(Control.A); break;
                case ConsoleKey.B: Hold(Control.B); break;
                case ConsoleKey.X: Hold(Control.X); break;
                case ConsoleKey.Y: Hold(Control.Y); break;
                case ConsoleKey.Enter: Hold(Control.Start); break;
                case ConsoleKey.Backspace: Hold(Control.Back); break;
                case ConsoleKey.Q: Hold(Control.LeftShoulder); break;
                case ConsoleKey.E: Hold(Control.RightShoulder); break;
                case ConsoleKey.Z: Hold(Control.LeftTrigger); break;
                case ConsoleKey.C: Hold(Control.RightTrigger); break;
            }
        }

        private void Hold(Control control)
        {
            mTicksLeft[(int)control] = mHoldTicks;
        }

        private bool Held(Control control)
        {
            return mTicksLeft[(int)control] > 0;
        }

        private ButtonState State(Control control)
        {
            return Held(control) ? ButtonState.Pressed : ButtonState.Released;
        }

        private GamePadState BuildState()
        {
            Vector2 stick = new Vector2(
                (Held(Control.Right) ? 1f : 0f) - (Held(Control.Left) ? 1f : 0f),
                (Held(Control.Up) ? 1f : 0f) - (Held(Control.Down) ? 1f : 0f));

            Buttons buttons = 0;
            if (Held(Control.A)) buttons |= Buttons.A;
            if (Held(Control.B)) buttons |= Buttons.B;
            if (Held(Control.X)) buttons |= Buttons.X;
            if (Held(Control.Y)) buttons |= Buttons.Y;
            if (Held(Control.Start)) buttons |= Buttons.Start;
            if (Held(Control.Back)) buttons |= Buttons.Back;
            if (Held(Control.LeftShoulder)) buttons |= Buttons.LeftShoulder;
            if (Held(Control.RightShoulder)) buttons |= Buttons.RightShoulder;

            // XNA reports analog stick and trigger values anywhere in their range, but this stub
            // only gives full or zero deflection. A held Left and Right cancel to zero on the
            // stick's X axis, while both D-pad directions still read as pressed.
            return new GamePadState(
                new GamePadThumbSticks(stick, Vector2.Zero),
                new GamePadTriggers(Held(Control.LeftTrigger) ? 1f : 0f, Held(Control.RightTrigger) ? 1f : 0f),
                new GamePadButtons(buttons),
                new GamePadDPad(State(Control.Up), State(Control.Down), State(Control.Left), State(Control.Right)));
        }
    }
}
