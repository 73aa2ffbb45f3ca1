/*
 * Holds child controls and runs them as a group: two draw passes split children by IsDeferred,
 * Update ticks the enabled and visible ones, and mouse events go to all of them. Focus lives in
 * two fields, current and previous; each focus method first copies the current into the previous
 * when they differ, and UpdateInput compares the two after a move to call Exit and Enter. Keyboard
 * and gamepad input reaches the focused child first and drives focus moves or clicks only when
 * that child leaves it unused.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using LorlaRix.Sensor;
namespace LorlaRix.GUI
{
    public class Frame : Control
    {
        /// <summary>
        /// Children in insertion order; this order is both the draw order and the sequence
        /// FocusNextControl and FocusPreviousControl step through. The 20 is only the starting
        /// capacity.
        /// </summary>
        private List<Control> mControls = new List<Control>(20);
        
        /// <summary>
        /// Static, so every Frame shares one gamepad index; UpdateInput reads the thumbstick, DPad
        /// and A button of this pad only.
        /// </summary>
        public static PlayerIndex ms_eControllingIndex = PlayerIndex.One;

        private Control mFocusedControl;
        public Control FocusedControl
        {
            get
            {
                return mFocusedControl;
            }
        }
        /// <summary>
        /// The child focused before the latest focus change. The next and previous methods start
        /// from it when nothing is focused, so navigation resumes where ClearFocusedControl left
        /// off.
        /// </summary>
        private Control mLastFocusedControl;

        public List<Control> Controls { get { return mControls; } }

        private bool bClearFocusedControlOnMouseMove;
        public bool ClearFocusedControlOnMouseMove { get { return bClearFocusedControlOnMouseMove; } set { bClearFocusedControlOnMouseMove = value; } }

        /// <summary>
        /// Seconds since the last accepted directional step. Update adds each frame's elapsed time,
        /// an accepted step resets it to 0, and releasing every direction sets it to 1000 so the
        /// next press acts at once.
        /// </summary>
        private float mTimeSinceLastMoveInput = 0f;
        private float mSelectChangeDelayTime = 0.3f;
        /// <summary>
        /// While a direction stays held the timer must exceed this before the next step; with the
        /// 0.3 default at 60 frames per second that is about every 18 to 19 frames.
        /// </summary>
        public float SelectChangeDelayTime { get { return mSelectChangeDelayTime; } set { mSelectChangeDelayTime = value; } }

        public Frame(Rectangle bounds) : base(bounds) { }
        public Frame(int x, int y, int width, int height) : base(x, y, width, height) { }

        public Frame(Rectangle bounds, Frame parentFrame) : base(bounds, parentFrame) { }
        public Frame(int x, int y, int width, int height, Frame parentFrame) : base(x, y, width, height, parentFrame) { }

        /// <summary>
        /// A hidden frame skips its children; visible ones draw in list order, except deferred
        /// children, which are left for DrawDeferredChildControls.
        /// </summary>
        public override void Draw()
        {
            base.Draw();

            if (!IsVisible)
                return;

            for (int i = 0; i < mControls.Count; i++)
            {
                if (!mControls[i].IsDeferred)
                {
                    mControls[i].Draw();
                }
            }
        }

        /// <summary>
        /// Second pass for direct children with IsDeferred set, calling their DrawDeferred; Draw
        /// never reaches them, so they appear only if this is called.
        /// </summary>
        public void DrawDeferredChildControls()
        {
            if (!IsVisible)
                return;

            for (int i = 0; i < mControls.Count; i++)
            {
                if (mControls[i].IsDeferred)
                {
                    mControls[i].DrawDeferred();
                }
            }
        }

        /// <summary>
        /// Sets the parent, appends, then tries to focus the new child, so after adding several
        /// focusable controls the last one added holds focus. A non-focusable child is appended but
        /// focus stays where it was.
        /// </summary>
        public void AddChildControl(Control childControl)
        {
            childControl.ParentFrame = this;
            mControls.Add(childControl);

            FocusControl(childControl);
        }

        /// <summary>
        /// Steps forward, wrapping from the last child to the first and skipping non-focusable
        /// children, starting from the current focus or from mLastFocusedControl when nothing is
        /// focused. Example: with [A, B, C] and only B not focusable, focus on A moves to C, and
        /// from C it wraps to A.
        /// </summary>
        public void FocusNextControl()
        {
            if (mFocusedControl != null && mFocusedControl != mLastFocusedControl)
            {
                mLastFocusedControl = mFocusedControl;
            }

            if (mFocusedControl != null)
            {
                mFocusedControl.IsFocused = false;
            }
            else
            {
                mFocusedControl = mLastFocusedControl;
            }

            // From any start, Count steps visit every child once, the last landing back on the
            // start, so a count above Count means no child is focusable.
            int tSanityCheck = 0;

            do
            {
                for (int i = 0; i < mControls.Count; i++)
                {
                    if (mControls[i] == mFocusedControl)
                    {
                        if (i == (mControls.Count - 1))
                        {
                            mFocusedControl = mControls[0];
                            break;
                        }
                        else
                        {
                            mFocusedControl = mControls[i + 1];
                            break;
                        }
                    }
                }
                tSanityCheck++;
            } while (mFocusedControl != null && (!mFocusedControl.IsFocusable && tSanityCheck <= mControls.Count));

            // Also reached with an empty list, where the first pass makes the count 1 against a
            // Count of 0; focus is then cleared.
            if (tSanityCheck > mControls.Count)
            {
                mFocusedControl = null;
                return;
            }

            if (mFocusedControl != null)
            {
                mFocusedControl.IsFocused = true;
            }
        }

        /// <summary>
        /// Mirror of FocusNextControl stepping backward, wrapping from the first child to the last;
        /// the step counter and clearing work the same way.
        /// </summary>
        public void FocusPreviousControl()
        {
            if (mFocusedControl != null && mFocusedControl != mLastFocusedControl)
            {
                mLastFocusedControl = mFocusedControl;
            }

            if (mFocusedControl != null)
            {
                mFocusedControl.IsFocused = false;
            }
            else
            {
                mFocusedControl = mLastFocusedControl;
            }

            int tSanityCheck = 0;

            do
            {
                for (int i = 0; i < mControls.Count; i++)
                {
                    if (mControls[i] == mFocusedControl)
                    {
                        if (i == 0)
                        {
                            mFocusedControl = mControls[mControls.Count - 1];
                            break;
                        }
                        else
                        {
                            mFocusedControl = mControls[i - 1];
                            break;
                        }
                    }
                }
                tSanityCheck++;
            } while (mFocusedControl != null && (!mFocusedControl.IsFocusable && tSanityCheck <= mControls.Count));

            if (tSanityCheck > mControls.Count)
            {
                mFocusedControl = null;
                return;
            }

            if (mFocusedControl != null)
            {
                mFocusedControl.IsFocused = true;
            }
        }

        /// <summary>
        /// Returns false without changing focus when the control is not focusable or not a child of
        /// this frame; mLastFocusedControl is still updated first, so after a rejection it equals
        /// any current focus. Refocusing the focused control resets its IsFocused and returns true.
        /// </summary>
        public bool FocusControl(Control control)
        {
            if (mFocusedControl != null && mFocusedControl != mLastFocusedControl)
            {
                mLastFocusedControl = mFocusedControl;
            }

            if (!control.IsFocusable || !Controls.Contains(control))
            {
                return false;
            }

            if (mFocusedControl != null)
            {
                mFocusedControl.IsFocused = false;
            }

            mFocusedControl = control;
            mFocusedControl.IsFocused = true;

            return true;
        }

        /// <summary>
        /// Saves the current focus first so the next FocusNextControl or FocusPreviousControl
        /// continues from it.
        /// </summary>
        public void ClearFocusedControl()
        {
            if (mFocusedControl != null && mFocusedControl != mLastFocusedControl)
            {
                mLastFocusedControl = mFocusedControl;
            }

            if (mFocusedControl != null)
            {
                mFocusedControl.IsFocused = false;
            }

            mFocusedControl = null;
        }

        /// <summary>
        /// The move timer grows here every frame, whether or not input was read.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            for (int i = 0; i < mControls.Count; i++)
            {
                if (mControls[i].IsEnabled && mControls[i].IsVisible)
                    mControls[i].Update(gameTime);
            }

            mTimeSinceLastMoveInput += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Returns true when the input was used; a disabled frame uses none. With no focused child,
        /// only fresh up and down presses pick one.
        /// </summary>
        public override bool UpdateInput()
        {
            if (!IsEnabled)
                return false;

            if (mFocusedControl != null)
            {
                bool controlUsedInput = mFocusedControl.UpdateInput();
                // The child left the input unused. Directions are tested in the order up, down,
                // left, right, only the first held one counts, and it counts again only after the
                // timer exceeds SelectChangeDelayTime.
                if (!controlUsedInput)
                {
                    bool bDoMoveCursorUp = false;
                    bool bDoMoveCursorDown = false;
                    bool bDoMoveCursorLeft = false;
                    bool bDoMoveCursorRight = false;

                    // Check if move up has been entered
                    if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y >= 0.75f || SensorXNAKeyboard.IsKeyDown(Keys.Up) || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).DPad.Up == ButtonState.Pressed)
                    {
                        if (mTimeSinceLastMoveInput > mSelectChangeDelayTime)
                        {
                            mTimeSinceLastMoveInput = 0f;
                            bDoMoveCursorUp = true;
                        }
                        else
                        {
                            bDoMoveCursorUp = false;
                        }
                    }
                    // Check if move down has been entered
                    else if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y <= -0.75f || SensorXNAKeyboard.IsKeyDown(Keys.Down) || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).DPad.Down == ButtonState.Pressed)
                    {
                        if (mTimeSinceLastMoveInput > mSelectChangeDelayTime)
                        {
                            mTimeSinceLastMoveInput = 0f;
                            bDoMoveCursorDown = true;
                        }
                        else
                        {
                            bDoMoveCursorDown = false;
                        }
                    }
                    // Check if move left has been entered
                    else if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X <= -0.75f || SensorXNAKeyboard.IsKeyDown(Keys.Left) || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).DPad.Left == ButtonState.Pressed)
                    {
                        if (mTimeSinceLastMoveInput > mSelectChangeDelayTime)
                        {
                            mTimeSinceLastMoveInput = 0f;
                            bDoMoveCursorLeft = true;
                        }
                        else
                        {
                            bDoMoveCursorLeft = false;
                        }
                    }
                    // Check if move right has been entered
                    else if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X >= 0.75f || SensorXNAKeyboard.IsKeyDown(Keys.Right) || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).DPad.Right == ButtonState.Pressed)
                    {
                        if (mTimeSinceLastMoveInput > mSelectChangeDelayTime)
                        {
                            mTimeSinceLastMoveInput = 0f;
                            bDoMoveCursorRight = true;
                        }
                        else
                        {
                            bDoMoveCursorRight = false;
                        }
                    }
                    else
                    {
                        mTimeSinceLastMoveInput = 1000f;
                    }

                    // With IgnoreDefaultControlMovement, up and down follow AdjacentControls index
                    // 2 and 3 and consume the input even when that neighbour is null; otherwise
                    // they step through list order.
                    if (bDoMoveCursorUp)
                    {
                        // Focus previous control
                        if (mFocusedControl.IgnoreDefaultControlMovement)
                        {
                            if (mFocusedControl.AdjacentControls[2] != null)
                            {
                                FocusControl(mFocusedControl.AdjacentControls[2]);
                            }
                            else
                                return true;
                        }
                        else
                        {
                            FocusPreviousControl();
                        }

                        // The focus methods put the old focus into mLastFocusedControl, so a
                        // difference means focus moved and Exit and Enter fire once each; a
                        // rejected FocusControl, such as a non-focusable neighbour, leaves them
                        // equal.
                        if (mLastFocusedControl != mFocusedControl)
                        {
                            if (mLastFocusedControl != null)
                                mLastFocusedControl.Exit();
                            if (mFocusedControl != null)
                                mFocusedControl.Enter();
                        }

                        return true;
                    }
                    else if (bDoMoveCursorDown)
                    {
                        // Focus next control
                        if (mFocusedControl.IgnoreDefaultControlMovement)
                        {
                            if (mFocusedControl.AdjacentControls[3] != null)
                            {
                                FocusControl(mFocusedControl.AdjacentControls[3]);
                            }
                            else
                                return true;
                        }
                        else
                        {
                            FocusNextControl();
                        }

                        if (mLastFocusedControl != mFocusedControl)
                        {
                            if (mLastFocusedControl != null)
                                mLastFocusedControl.Exit();
                            if (mFocusedControl != null)
                                mFocusedControl.Enter();
                        }

                        return true;
                    }
                    else if (bDoMoveCursorLeft && mFocusedControl.IgnoreDefaultControlMovement && mFocusedControl.AdjacentControls[0] != null)
                    {
                        FocusControl(mFocusedControl.AdjacentControls[0]);

                        if (mLastFocusedControl != mFocusedControl)
                        {
                            if (mLastFocusedControl != null)
                                mLastFocusedControl.Exit();
                            if (mFocusedControl != null)
                                mFocusedControl.Enter();
                        }

                        return true;
                    }
                    else if (bDoMoveCursorRight && mFocusedControl.IgnoreDefaultControlMovement && mFocusedControl.AdjacentControls[1] != null)
                    {
                        FocusControl(mFocusedControl.AdjacentControls[1]);

                        if (mLastFocusedControl != mFocusedControl)
                        {
                            if (mLastFocusedControl != null)
                                mLastFocusedControl.Exit();
                            if (mFocusedControl != null)
                                mFocusedControl.Enter();
                        }

                        return true;
                    }
                    else
                    {
                        // && binds tighter than ||, so this is a rising edge of A (released last
                        // frame, pressed now) or Enter just pressed; holding A clicks once.
                        if (SensorXNAGamePad.GetPreviousGamePadState(ms_eControllingIndex).Buttons.A == ButtonState.Released && SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).Buttons.A == ButtonState.Pressed || SensorXNAKeyboard.WasKeyJustPressed(Keys.Enter))
                        {
                            mFocusedControl.Click();
                            return true;
                        }
                    }
                }
                else
                {
                    return true;
                }

                // Nothing was used, yet a frame set to IgnoreDefaultControlMovement still reports
                // the input as used.
                if (IgnoreDefaultControlMovement)
                    return true;
            }
            else
            {
                // Edge-triggered with no repeat delay. Example: stick Y of 0.5 last frame and 0.8
                // now steps once; staying at 0.8 does not, as the previous value is no longer
                // below 0.75.
                if (SensorXNAGamePad.GetPreviousGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y < 0.75f && SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y >= 0.75f || SensorXNAKeyboard.WasKeyJustPressed(Keys.Up))
                {
                    FocusPreviousControl();
                    if (mLastFocusedControl != mFocusedControl)
                    {
                        if (mLastFocusedControl != null)
                            mLastFocusedControl.Exit();
                        if (mFocusedControl != null)
                            mFocusedControl.Enter();
                    }
                    return true;
                }
                else if (SensorXNAGamePad.GetPreviousGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y > -0.75f && SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y <= -0.75f || SensorXNAKeyboard.WasKeyJustPressed(Keys.Down))
                {
                    FocusNextControl();
                    if (mLastFocusedControl != mFocusedControl)
                    {
                        if (mLastFocusedControl != null)
                            mLastFocusedControl.Exit();
                        if (mFocusedControl != null)
                            mFocusedControl.Enter();
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every child gets each event whatever its visibility or enabled state, and their results
        /// are ignored; then, with ClearFocusedControlOnMouseMove set, a move or drag off the
        /// focused child clears focus.
        /// </summary>
        public override bool ProcessMouse(MouseEvent mouseEvent, MouseButtons mouseButton)
        {
            for (int i = 0; i < mControls.Count; i++)
            {
                mControls[i].ProcessMouse(mouseEvent, mouseButton);
            }

            if (mouseEvent == MouseEvent.MouseMoved || mouseEvent == MouseEvent.MouseDragged)
            {
                if (ClearFocusedControlOnMouseMove && mFocusedControl != null)
                {
                    if (!mFocusedControl.IsMouseOver)
                        ClearFocusedControl();
                }
            }

            return base.ProcessMouse(mouseEvent, mouseButton);
        }
    }
}
