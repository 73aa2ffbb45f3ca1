using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using LorlaRix.Sensor;

namespace LorlaRix.GUI
{
    /// <summary>
    /// A simple text entry field.
    /// </summary>
    public class TextBox : Label
    {
        /// <summary>
        /// The PlayerIndex that can control this class.
        /// </summary>
        public static PlayerIndex ms_eControllingIndex = PlayerIndex.One;

        /// <summary>
        /// An array of characters the user can choose from.
        /// </summary>
        private static readonly char[] mAvailableChars = new char[] {
            'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z'
            , '1', '2', '3', '4', '5', '6', '7', '8', '9', '0'
            , ' '
        };

        /// <summary>
        /// Also decides the cursor color: when the text length equals this limit, the cursor turns
        /// red.
        /// </summary>
        private int mMaxChars = 15;
        /// <summary>
        /// Always a valid index into mAvailableChars; every method that changes it wraps it or
        /// checks it.
        /// </summary>
        private int mCurrentCharIndex = 0;
        private bool bIsEditing = false;

        /// <summary>
        /// Whether or not the user is currently editing this textbox: choosing characters out of the AvailableChars array.
        /// </summary>
        public bool IsEditing { get { return bIsEditing; } set { bIsEditing = value; } }
        /// <summary>
        /// Maximum character limit you are allowed to write in this textbox.
        /// </summary>
        public int MaxChars { get { return mMaxChars; } set { mMaxChars = value; } }

        #region Methods

        #region Operational

        /// <summary>
        /// Constructs a GUI textbox with these boundaries.
        /// </summary>
        /// <param name="bounds">The boundaries of the textbox.</param>
        public TextBox(Rectangle bounds)
            : base(bounds)
        {
        }
        /// <summary>
        /// Constructs a GUI textbox with these boundaries.
        /// </summary>
        /// <param name="x">The x position of the textbox.</param>
        /// <param name="y">The y position of the textbox.</param>
        /// <param name="width">The width position of the textbox.</param>
        /// <param name="height">The height position of the textbox.</param>
        public TextBox(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
        }
        /// <summary>
        /// Constructs a GUI textbox with these boundaries and attaches it to a Frame.
        /// </summary>
        /// <param name="bounds">The boundaries of the textbox.</param>
        /// <param name="parentFrame">The frame in which to attach this textbox.</param>
        public TextBox(Rectangle bounds, Frame parentFrame)
            : base(bounds, parentFrame)
        {
        }
        /// <summary>
        /// Constructs a GUI textbox with these boundaries and attaches it to a Frame.
        /// </summary>
        /// <param name="x">The x position of the textbox.</param>
        /// <param name="y">The y position of the textbox.</param>
        /// <param name="width">The width position of the textbox.</param>
        /// <param name="height">The height position of the textbox.</param>
        /// <param name="parentFrame">The frame in which to attach this textbox.</param>
        public TextBox(int x, int y, int width, int height, Frame parentFrame)
            : base(x, y, width, height, parentFrame)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The flag is set in Initialize, so it is already in place before a constructor
            // attaches the box to a frame.
            IsFocusable = true;
        }

        /// <summary>
        /// Draws this textbox.
        /// </summary>
        public override void Draw()
        {
            if (!IsVisible)
            {
                return;
            }

            base.Draw();

            // Only transform and display text if this guy "should".
            if (!IsEditing)
            {
                return;
            }

            if (Text == null || Text == "")
            {
                // An empty box has no last drawn line, so the size of one "X" stands in for it and
                // positions the cursor within the bounds.
                mTextLastDrawnSize = Font.MeasureString("X");
                mTextLastDrawnSize *= TextScale;

                if (TextAlign == TextAlign.Left)
                {
                    mTextLastDrawnPosition = new Vector2(FinalBounds.Left, FinalBounds.Top + (int)(FinalBounds.Height / 2.0f));
                }
                else if (TextAlign == TextAlign.Center)
                {
                    mTextLastDrawnPosition = new Vector2(FinalBounds.Left + (int)(FinalBounds.Width / 2.0f) - (int)(mTextLastDrawnSize.X / 2.0f), FinalBounds.Top + (int)(FinalBounds.Height / 2.0f));
                }
                else if (TextAlign == TextAlign.Right)
                {
                    mTextLastDrawnPosition = new Vector2(FinalBounds.Right - mTextLastDrawnSize.X, FinalBounds.Top + (int)(FinalBounds.Height / 2.0f));
                }
            }

            string strChar = mAvailableChars[mCurrentCharIndex].ToString();
            Vector2 v2Size = Font.MeasureString(strChar);
            // An empty box's position is at the vertical middle, so the cursor is raised by half
            // its height to center it.
            int nCursorOffsetY = ((Text == null || Text == "") ? -(int)(v2Size.Y / 2.0f) : 0);
            // The cursor uses the inverse of ForeColor, or red once the box is full, so the box's
            // own color makes it stand out. Text must not be null here.
            Color oCursorColor = new Color((byte)(this.Text.Length == this.MaxChars ? 255 : (255 - ForeColor.R)), (byte)(this.Text.Length == this.MaxChars ? 0 : (255 - ForeColor.G)), (byte)(this.Text.Length == this.MaxChars ? 0 : (255 - ForeColor.B)));
            float fOpacity = Opacity;
            // Opacity is halved only for the two cursor draws and restored afterwards.
            Opacity *= 0.5f;

            // Draw underlined character.
            GameCore.mSpriteBatch.Draw(DefaultTexture, new Rectangle((int)mTextLastDrawnPosition.X + (int)mTextLastDrawnSize.X, (int)mTextLastDrawnPosition.Y + nCursorOffsetY, (int)v2Size.X, (int)v2Size.Y), this.ApplyOpacityToColor((Math.Sin(GameCore.mGameTime.TotalGameTime.TotalSeconds * 5.0d) >= 0.0d) ? (oCursorColor) : (ForeColor)));

            // Draw decorated character.
            GameCore.mSpriteBatch.DrawString(Font, strChar, mTextLastDrawnPosition + new Vector2((int)mTextLastDrawnSize.X, nCursorOffsetY), this.ApplyOpacityToColor((Math.Sin(GameCore.mGameTime.TotalGameTime.TotalSeconds * 5.0d) >= 0.0d) ? (ForeColor) : (oCursorColor)));

            // Restores the opacity that was saved earlier, so the halving never carries over to
            // other draws.
            Opacity = fOpacity;
        }

        /// <summary>
        /// Toggles editing of this text box.
        /// </summary>
        public override void Click()
        {
            // Replaces the base Click, so a TextBox never raises ControlEvent for clicks.
            IsEditing = !IsEditing;
        }

        /// <summary>
        /// Deletes the last character at the end of the textbox's string.
        /// </summary>
        public void DeletePreviousChar()
        {
            if (Text == null || Text == "")
            {
                return;
            }
            char chOldChar = this.Text[this.Text.Length - 1];
            Text = this.Text.Substring(0, this.Text.Length - 1);
            // After a deletion, the selector returns to the removed character so it can be entered
            // again quickly. A character outside the set resets it to the first entry.
            mCurrentCharIndex = FindCharIndex(chOldChar);
            if (mCurrentCharIndex == -1)
            {
                mCurrentCharIndex = 0;
            }
        }
        /// <summary>
        /// Locates the current index of this character if it is a valid character in the mAvailableChars list.
        /// </summary>
        /// <param name="charToFind">Character to locate in the mAvailableChars array.</param>
        /// <returns>index of the character in the mAvailableChars array.</returns>
        protected int FindCharIndex(char charToFind)
        {
            for (int index = 0; index < mAvailableChars.Length; ++index)
            {
                if (mAvailableChars[index] == charToFind)
                {
                    // We found the equal character.
                    return index;
                }
            }
            // This character is not available.
            return -1;
        }
        /// <summary>
        /// Accepts the current character in the mAvailableChars array that mCurrentCharIndex is designated to and places it at the end of the string.
        /// </summary>
        public void AcceptCurrentChar()
        {
            // Full boxes ignore the accept. On success the selector returns to the first
            // character, 'A'.
            if (Text.Length < mMaxChars)
            {
                Text += mAvailableChars[mCurrentCharIndex];
                mCurrentCharIndex = 0;
            }
        }
        /// <summary>
        /// Switches the current character in the mAvailableChars array by the next character in the list, wrapping to the beginning if it goes over the edge.
        /// </summary>
        public void NextChar()
        {
            if (mCurrentCharIndex == mAvailableChars.Length - 1)
            {
                mCurrentCharIndex = 0;
                return;
            }
            ++mCurrentCharIndex;
        }
        /// <summary>
        /// Switches the current character in the mAvailableChars array by the previous character in the list, wrapping to the last character if it goes over the edge.
        /// </summary>
        public void PreviousChar()
        {
            if (mCurrentCharIndex == 0)
            {
                mCurrentCharIndex = mAvailableChars.Length - 1;
                return;
            }
            --mCurrentCharIndex;
        }
        /// <summary>
        /// Selects a character from the mAvailableChars array according to the paramter character, if it is valid.
        /// </summary>
        /// <param name="charToSelect">The character to select in the mAvailableChars array.</param>
        /// <returns>whether or not the character was available in the mAvailableChars array itself.</returns>
        public bool SelectChar(char charToSelect)
        {
            int nIndex = FindCharIndex(charToSelect);
            if (nIndex != -1)
            {
                mCurrentCharIndex = nIndex;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates input for this control.
        /// </summary>
        /// <returns>whether or not any input was set.</returns>
        public override bool UpdateInput()
        {
            if (IsEditing)
            {
                // Up
                if (SensorXNAGamePad.GetPreviousGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y < 0.75f
                    && SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y >= 0.75f
                    || SensorXNAKeyboard.WasKeyJustPressed(Keys.Up)
                    || SensorXNAGamePad.WasDPadUpJustPressed(ms_eControllingIndex))
                {
                    PreviousChar();
                    return true;
                }
                // Down
                else if (SensorXNAGamePad.GetPreviousGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y > -0.75f
                    && SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y <= -0.75f
                    || SensorXNAKeyboard.WasKeyJustPressed(Keys.Down)
                    || SensorXNAGamePad.WasDPadDownJustPressed(ms_eControllingIndex))
                {
                    NextChar();
                    return true;
                }
                // Accept Current Character
                else if (SensorXNAGamePad.WasAJustPressed(ms_eControllingIndex)
                    || SensorXNAKeyboard.WasKeyUp(Keys.Right) && SensorXNAKeyboard.IsKeyDown(Keys.Right))
                {
                    AcceptCurrentChar();
                    return true;
                }
                // Delete Last Character
                else if (SensorXNAGamePad.WasBJustPressed(ms_eControllingIndex)
                    || SensorXNAKeyboard.WasKeyUp(Keys.Left) && SensorXNAKeyboard.IsKeyDown(Keys.Left))
                {
                    DeletePreviousChar();
                    return true;
                }
                // Done
                else if (SensorXNAGamePad.WasStartJustPressed(ms_eControllingIndex)
                    || SensorXNAKeyboard.WasKeyUp(Keys.Enter) && SensorXNAKeyboard.IsKeyDown(Keys.Enter))
                {
                    IsEditing = false;
                    return true;
                }

                // Check the keyboard for new key presses.
                if (SensorXNAKeyboard.LastKeyPressed != Keys.None)
                {
                    Keys keyPress = SensorXNAKeyboard.LastKeyPressed;
                    string strKeyPress = keyPress.ToString();
                    if (strKeyPress.Length == 1)
                    {
                        // If the key's character is not in the set, SelectChar fails and the
                        // currently highlighted character is entered instead.
                        SelectChar(strKeyPress.ToUpper()[0]);
                        AcceptCurrentChar();
                        return true;
                    }
                    else if (strKeyPress.Length == 2
                        && strKeyPress.StartsWith("D")
                        && !SensorXNAKeyboard.IsShiftDown)
                    {
                        SelectChar(strKeyPress[1]);
                        AcceptCurrentChar();
                        return true;
                    }
                    else if (keyPress == Keys.Space)
                    {
                        SelectChar(' ');
                        AcceptCurrentChar();
                        return true;
                    }
                    else if (keyPress == Keys.Back)
                    {
                        DeletePreviousChar();
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #endregion
    }
}
