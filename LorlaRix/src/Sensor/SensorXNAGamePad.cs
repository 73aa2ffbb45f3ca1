/*
 * Tracks up to four XNA gamepads between frames and drives their vibration motors. Init fills two
 * per-slot state arrays, and each Update then moves current to previous and polls the pads again.
 * Update also raises connect and disconnect events when a slot's IsConnected flag changes. It
 * lowers each motor's strength by its decay rate and sends the result to the hardware. Player
 * lookups go through mActiveControllers, which is empty until the first Update and then holds One
 * to Four in order. The edge tests compare the previous state with the current state for one
 * button, giving a press or release seen on a single Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace LorlaRix.Sensor
{
    /// <summary>
    /// Static class holding the state of all gamepads
    /// </summary>
    public static class SensorXNAGamePad
    {
        //Is it initialized
        private static bool bIsInitialized = false;

        /// <summary>
        /// Gets whether the gamepad is initialized
        /// </summary>
        public static bool IsInitialized { get { return bIsInitialized; } }

        /// <summary>
        /// Active controllers coming from xna
        /// </summary>
        private static List<PlayerIndex> mActiveControllers = new List<PlayerIndex>(4);

        /// <summary>
        /// Gamepad states from the current update
        /// </summary>
        private static GamePadState[] mCurrentState;

        /// <summary>
        /// Gamepad states from the previous update
        /// </summary>
        private static GamePadState[] mPreviousState;
        /// <summary>
        /// Vibration amounts and decay rates of the motors
        /// </summary>
        private static float[] mLeftMotorVibration = new float[4];
        /// <summary>
        /// Right motor strength for each slot, indexed by (int)PlayerIndex. Update lowers it by its
        /// decay rate and pushes it to the pad every frame.
        /// </summary>
        private static float[] mRightMotorVibration = new float[4];
        /// <summary>
        /// Decay rates in strength per second. SetVibration sets each one to amount / timeToDecay,
        /// so a motor reaches zero after about timeToDecay seconds.
        /// </summary>
        private static float[] mLeftMotorVibrationDecay = new float[4];
        private static float[] mRightMotorVibrationDecay = new float[4];
        /// <summary>
        /// Hands out the array itself, so callers see each refresh and can change its entries. It
        /// is null until Init runs.
        /// </summary>
        public static GamePadState[] CurrentState { get { return mCurrentState; } }

        /// <summary>
        /// Holds what CurrentState held just before the latest Update polled the pads again.
        /// </summary>
        public static GamePadState[] PreviousState { get { return mPreviousState; } }
        /// <summary>
        /// Checking whether various Indexes are connected
        /// </summary>
        public static bool IsIndexOneConnected
        {
            get
            {
                // Reads the raw slot without going through mActiveControllers. Because
                // mCurrentState is still null before Init, reading it then throws.
                return mCurrentState[0].IsConnected;
            }
        }
        public static bool IsIndexTwoConnected
        {
            get
            {
                return mCurrentState[1].IsConnected;
            }
        }
        public static bool IsIndexThreeConnected
        {
            get
            {
                return mCurrentState[2].IsConnected;
            }
        }
        public static bool IsIndexFourConnected
        {
            get
            {
                return mCurrentState[3].IsConnected;
            }
        }
        /// <summary>
        /// Checking whether the controller of each player is connected
        /// </summary>
        public static bool IsPlayerOneConnected
        {
            get
            {
                // Maps the player through mActiveControllers. The count check short-circuits to
                // false before the first Update fills the list. After that the list is One to Four
                // in order, so this gives the same answer as IsIndexOneConnected.
                return mActiveControllers.Count >= 1 && mCurrentState[(int)mActiveControllers[0]].IsConnected;
            }
        }
        public static bool IsPlayerTwoConnected
        {
            get
            {
                // Same mapping as player one, using list position 1. The result is false while
                // fewer than two entries exist.
                return mActiveControllers.Count >= 2 && mCurrentState[(int)mActiveControllers[1]].IsConnected;
            }
        }
        public static bool IsPlayerThreeConnected
        {
            get
            {
                return mActiveControllers.Count >= 3 && mCurrentState[(int)mActiveControllers[2]].IsConnected;
            }
        }
        public static bool IsPlayerFourConnected
        {
            get
            {
                // Needs all four entries, which the list holds after the first Update.
                return mActiveControllers.Count >= 4 && mCurrentState[(int)mActiveControllers[3]].IsConnected;
            }
        }

        /// <summary>
        /// Events for when Either gamepads connects or disconnects
        /// </summary>
        public static event GamePadConnectedEventHandler GamePadConnectedEvent;
        /// <summary>
        /// Both events are raised only from inside Update, on the frame a slot's IsConnected flag
        /// flips. The slot is passed as a PlayerIndex.
        /// </summary>
        public static event GamePadDisconnectedEventHandler GamePadDisconnectedEvent;

        /// <summary>
        /// Initialize SensorXNAGamePad
        /// </summary>
        public static void Init()
        {
            // Must run before Update or any state query, since the state arrays are created here.
            bIsInitialized = true;
            mPreviousState = new GamePadState[4];
            // Previous and current get separate readings of the same pads. The first Update
            // therefore compares against what was present at Init, so a pad already connected here
            // raises no connected event.
            mPreviousState[(int)PlayerIndex.One] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.One);
            mPreviousState[(int)PlayerIndex.Two] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Two);
            mPreviousState[(int)PlayerIndex.Three] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Three);
            mPreviousState[(int)PlayerIndex.Four] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Four);
            mCurrentState = new GamePadState[4];
            // Seeds current as well, so the Is*Connected properties and the edge tests work
            // between Init and the first Update.
            mCurrentState[(int)PlayerIndex.One] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.One);
            mCurrentState[(int)PlayerIndex.Two] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Two);
            mCurrentState[(int)PlayerIndex.Three] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Three);
            mCurrentState[(int)PlayerIndex.Four] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Four);
        }
        public static void Update(GameTime gameTime)
        {
            // Converts the frame's elapsed game time to seconds, the unit the decay rates use.
            Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        }
        /// <summary>
        /// Call once per frame after Init. The order of steps is fixed: shift states, poll, then
        /// compare and decay. Calling it twice in one frame would drop the first poll's edges.
        /// </summary>
        public static void Update(float elapsedSeconds)
        {
            //Set previous states array to current state
            for (int i = 0; i < 4; ++i)
            {
                // The shift has to come before the poll. If the new reading were taken first,
                // previous and current would match and no Just* test or connect event could fire.
                // GamePadState is a struct, so this copies the values.
                mPreviousState[i] = mCurrentState[i];
            }

            //Get current state for all players
            mCurrentState[(int)PlayerIndex.One] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.One);
            mCurrentState[(int)PlayerIndex.Two] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Two);
            mCurrentState[(int)PlayerIndex.Three] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Three);
            mCurrentState[(int)PlayerIndex.Four] = Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.Four);

            // The list is empty only on the first Update. One pass adds four entries and brings
            // the count to 4, so the block never runs again and the mapping stays One to Four.
            if (mActiveControllers.Count < 4)
            {
                mActiveControllers.Add(PlayerIndex.One);
                mActiveControllers.Add(PlayerIndex.Two);
                mActiveControllers.Add(PlayerIndex.Three);
                mActiveControllers.Add(PlayerIndex.Four);
            }

            // Walks the four slots with iCounter used directly as the slot number. For each slot
            // it checks for connection changes, applies decay and then sends the motor values to
            // the pad, even for slots with no pad.
            for (int iCounter = 0; iCounter < mActiveControllers.Count; ++iCounter)
            {
                //Control which controllers get connected
                if (mPreviousState[iCounter].IsConnected == false && mCurrentState[iCounter].IsConnected == true)
                {
                    if (GamePadConnectedEvent != null)
                    {
                        // Fires when the slot goes from disconnected to connected between the two
                        // polls. A null check skips it when nothing has subscribed.
                        GamePadConnectedEvent((PlayerIndex)iCounter);
                    }
                }
                //Control which players get disconnected
                if (mPreviousState[iCounter].IsConnected == true && mCurrentState[iCounter].IsConnected == false)
                {
                    if (GamePadDisconnectedEvent != null)
                    {
                        // The mirror case fires when the slot goes from connected to disconnected.
                        GamePadDisconnectedEvent((PlayerIndex)iCounter);
                    }
                }
                //Decaying the vibration of the motors
                if (mLeftMotorVibrationDecay[iCounter] > 0.0f && mLeftMotorVibration[iCounter] > 0.0f)
                {
                    // Decay scales with frame time. For example, strength 0.5 with rate 0.25 per
                    // second at 1/60 s per frame loses about 0.0042 a frame and reaches zero after
                    // 2 seconds. A zero or negative rate fails the guard and leaves the strength
                    // unchanged.
                    mLeftMotorVibration[iCounter] -= mLeftMotorVibrationDecay[iCounter] * elapsedSeconds;
                    if (mLeftMotorVibration[iCounter] < 0.0f)
                    {
                        // Clamps at zero, because the last step usually overshoots, for instance
                        // 0.003 - 0.0042.
                        mLeftMotorVibration[iCounter] = 0.0f;
                    }
                }
                if (mRightMotorVibrationDecay[iCounter] > 0.0f && mRightMotorVibration[iCounter] > 0.0f)
                {
                    // The right motor decays with the same steps and its own rate, independently
                    // of the left.
                    mRightMotorVibration[iCounter] -= mRightMotorVibrationDecay[iCounter] * elapsedSeconds;
                    if (mRightMotorVibration[iCounter] < 0.0f)
                    {
                        mRightMotorVibration[iCounter] = 0.0f;
                    }
                }
                //Actually set the gamepad to vibrate
                Microsoft.Xna.Framework.Input.GamePad.SetVibration((PlayerIndex)iCounter, mLeftMotorVibration[iCounter], mRightMotorVibration[iCounter]);
            }
        }

        #region Methods used in game logic
        //Getting the previous states
        public static GamePadState GetPreviousGamePadState(PlayerIndex playerIndex)
        {
            // Before the first Update the list is empty, so every argument reads slot One. After
            // that the list is One to Four, and (int)playerIndex picks the same slot. The argument
            // is used as a list position, so it must be One to Four.
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            switch (index)
            {
                case PlayerIndex.One:
                    return mPreviousState[(int)PlayerIndex.One];
                case PlayerIndex.Two:
                    return mPreviousState[(int)PlayerIndex.Two];
                case PlayerIndex.Three:
                    return mPreviousState[(int)PlayerIndex.Three];
                case PlayerIndex.Four:
                    return mPreviousState[(int)PlayerIndex.Four];
                default:
                    // Reached only for a value outside One to Four, and returns a
                    // default-constructed state.
                    return new GamePadState();
            }
        }
        //Getting the current states
        public static GamePadState GetCurrentGamePadState(PlayerIndex playerIndex)
        {
            // Same mapping as the previous-state getter, but reads the array filled by the latest
            // poll.
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            switch (index)
            {
                case PlayerIndex.One:
                    return mCurrentState[(int)PlayerIndex.One];
                case PlayerIndex.Two:
                    return mCurrentState[(int)PlayerIndex.Two];
                case PlayerIndex.Three:
                    return mCurrentState[(int)PlayerIndex.Three];
                case PlayerIndex.Four:
                    return mCurrentState[(int)PlayerIndex.Four];
                default:
                    return new GamePadState();
            }
        }

        /// These two get the angle of the direction of the thumbsticks.
        public static float GetAngleOfLeftThumbStick(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            // Passes the current left stick vector to UtilityFunctions.GetAngleOfVector. No
            // previous state is involved.
            return UtilityFunctions.GetAngleOfVector(mCurrentState[(int)index].ThumbSticks.Left);
        }
        public static float GetAngleOfRightThumbStick(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            // Same for the right stick, using the same mapped slot.
            return UtilityFunctions.GetAngleOfVector(mCurrentState[(int)index].ThumbSticks.Right);
        }

        /// Get current motor values
        public static float GetLeftMotorVibration(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            // Returns the strength as last set by SetVibration or as last lowered by Update, not a
            // value read from the pad.
            return mLeftMotorVibration[(int)index];
        }
        public static float GetRightMotorVibration(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            return mRightMotorVibration[(int)index];
        }
        public static float GetLeftMotorVibrationDecay(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            // Returns the per-second rate stored by the four-argument SetVibration.
            return mLeftMotorVibrationDecay[(int)index];
        }
        public static float GetRightMotorVibrationDecay(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            return mRightMotorVibrationDecay[(int)index];
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotorAmount, float rightMotorAmount)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            // Uses a 1000-second decay, so 1.0 drops only 0.001 per second. The mapped index is
            // mapped again by the overload, which lands on the same slot once the list holds One
            // to Four.
            SetVibration(index, leftMotorAmount, rightMotorAmount, 1000.0f);
        }
        public static void SetVibration(PlayerIndex playerIndex, float leftMotorAmount, float rightMotorAmount, float timeToDecay)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            // Overwrites any vibration still decaying on this slot instead of adding to it.
            mLeftMotorVibration[(int)index] = leftMotorAmount;
            mRightMotorVibration[(int)index] = rightMotorAmount;
            // The rate is the amount spread over the time. For example, 0.8 over 0.5 s gives 1.6
            // per second. With timeToDecay 0, a nonzero amount gives an infinite rate, which the
            // next Update clamps to zero after one frame.
            mLeftMotorVibrationDecay[(int)index] = leftMotorAmount / timeToDecay;
            mRightMotorVibrationDecay[(int)index] = rightMotorAmount / timeToDecay;
            // Sends the new strengths right away, so the motors start this frame instead of
            // waiting for the next Update.
            Microsoft.Xna.Framework.Input.GamePad.SetVibration(index, leftMotorAmount, rightMotorAmount);
        }
        #endregion

        #region JustPressed and JustReleased methods
        /// <summary>
        /// True only on the Update where Back went from Released to Pressed, so holding the button
        /// gives one true. Repeated calls before the next Update all return the same answer.
        /// </summary>
        public static bool WasBackJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            // Passes the already-mapped index, which GetPreviousGamePadState maps again. Once the
            // list holds One to Four, both mappings give the same slot.
            GamePadState previousState = GetPreviousGamePadState(index);
            if (previousState.Buttons.Back == ButtonState.Released)
            {
                // Checked only when Back was up before. The current state comes from the same
                // mapped slot as the previous one.
                if (GetCurrentGamePadState(index).Buttons.Back == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasStartJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);
            if (previousState.Buttons.Start == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.Start == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasXJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.X == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.X == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasYJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.Y == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.Y == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasBJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);
            if (previousState.Buttons.B == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.B == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same edge test for A, built the same way as Back.
        /// </summary>
        public static bool WasAJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.A == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.A == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Shoulder buttons are read from Buttons just like the face buttons.
        /// </summary>
        public static bool WasLeftShoulderJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.LeftShoulder == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasRightShoulderJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.RightShoulder == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.RightShoulder == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// LeftStick is the stick's click, not its tilt. Tilt appears only through the thumbstick
        /// vectors.
        /// </summary>
        public static bool WasLeftStickJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.LeftStick == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.LeftStick == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasRightStickJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.RightStick == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).Buttons.RightStick == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// D-pad directions live in DPad rather than Buttons, but the Released-to-Pressed test is
        /// the same.
        /// </summary>
        public static bool WasDPadLeftJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.DPad.Left == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).DPad.Left == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasDPadRightJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.DPad.Right == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).DPad.Right == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasDPadUpJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.DPad.Up == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).DPad.Up == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// This is the last just-pressed test and ends the set of fourteen.
        /// </summary>
        public static bool WasDPadDownJustPressed(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.DPad.Down == ButtonState.Released)
            {
                if (GetCurrentGamePadState(index).DPad.Down == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reverse edge: true only on the Update where Back went from Pressed to Released, so a tap
        /// gives one true on press and one on release.
        /// </summary>
        public static bool WasBackJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            // A button still held yields false here until the poll that sees it up.
            if (previousState.Buttons.Back == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.Back == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasStartJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.Start == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.Start == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasXJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.X == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.X == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasYJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.Y == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.Y == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasBJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.B == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.B == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The A release test has the same mapping and ordering as the Back one.
        /// </summary>
        public static bool WasAJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.A == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.A == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The left shoulder release test mirrors WasLeftShoulderJustPressed.
        /// </summary>
        public static bool WasLeftShoulderJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.LeftShoulder == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.LeftShoulder == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasRightShoulderJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.RightShoulder == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.RightShoulder == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasLeftStickJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.LeftStick == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.LeftStick == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasRightStickJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.Buttons.RightStick == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).Buttons.RightStick == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The D-pad release tests read DPad.
        /// </summary>
        public static bool WasDPadLeftJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.DPad.Left == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).DPad.Left == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasDPadRightJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.DPad.Right == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).DPad.Right == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        public static bool WasDPadUpJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.DPad.Up == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).DPad.Up == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The last release test works like the rest. All of them give false before the first
        /// Update unless slot One changed between Init and a later poll.
        /// </summary>
        public static bool WasDPadDownJustReleased(PlayerIndex playerIndex)
        {
            PlayerIndex index = mActiveControllers.Count > 0 ? mActiveControllers[(int)playerIndex] : PlayerIndex.One;
            GamePadState previousState = GetPreviousGamePadState(index);

            if (previousState.DPad.Down == ButtonState.Pressed)
            {
                if (GetCurrentGamePadState(index).DPad.Down == ButtonState.Released)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
