using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LorlaRix.GUI
{
    /// <summary>
    /// A piece of text in the GUI you (or the user) cannot interact with, but merely is displayed.
    /// </summary>
    public class Label : Control
    {
        #region Variables

        private string mText = "";
        private List<String> mTextLines = new List<string>(10);
        /// <summary>
        /// This field initializer reads GameCore.mBasicFont at construction time; the Font getter
        /// falls back to DefaultFont only while this field is null.
        /// </summary>
        private SpriteFont mFont = GameCore.mBasicFont;
        private TextAlign mTextAlign = TextAlign.Center;
        private float mTextScale = 1.0f;
        private NewLineMode mNewLineMode = NewLineMode.None;
        /// <summary>
        /// Extra pixels between lines, added on top of each line's measured height.
        /// </summary>
        private int nNewLineSeparation = 1;

        private static SpriteFont mDefaultFont;

        /// <summary>
        /// Holds the size of the last line drawn. Draw reads it at the start of the next frame to
        /// work out total height, and TextBox reads it to place its cursor.
        /// </summary>
        protected Vector2 mTextLastDrawnSize = Vector2.Zero;
        protected Vector2 mTextLastDrawnPosition = Vector2.Zero;

        #endregion

        #region Properties

        /// <summary>
        /// The Font that will be referenced when there is no set font of a Label.
        /// </summary>
        public static SpriteFont DefaultFont
        {
            get
            {
                // With no default set, this falls back to the game's basic font on every read, so
                // it follows later changes to GameCore.mBasicFont.
                if (mDefaultFont == null)
                {
                    return GameCore.mBasicFont;
                }
                else
                {
                    return mDefaultFont;
                }
            }
            set
            {
                mDefaultFont = value;
            }
        }

        /// <summary>
        /// The text of this text label itself.
        /// </summary>
        public string Text
        {
            get { return mText; }
            set
            {
                // Only a changed text rebuilds the lines; a null text yields no lines.
                if (mText != value)
                {
                    mText = value;
                    UpdateTextLines();
                }
            }
        }
        /// <summary>
        /// The font of this Text label.
        /// </summary>
        public SpriteFont Font
        {
            get
            {
                return mFont == null ? DefaultFont : mFont;
            }
            set
            {
                if (mFont != value)
                {
                    mFont = value;
                    // Only Auto wrapping depends on the font's measurements, so other modes keep
                    // their lines.
                    if (mNewLineMode == NewLineMode.Auto)
                    {
                        UpdateTextLines();
                    }
                }
            }
        }
        /// <summary>
        /// How the string itself should be aligned to a section on the X-axis.
        /// </summary>
        public TextAlign TextAlign
        {
            get { return mTextAlign; }
            set { mTextAlign = value; }
        }
        /// <summary>
        /// How much the font should be scaled by.
        /// </summary>
        public float TextScale
        {
            get { return mTextScale; }
            set
            {
                if (mTextScale != value)
                {
                    mTextScale = value;
                    // Wrapping widths are scaled, so a new scale can move the line breaks in Auto
                    // mode.
                    if (mNewLineMode == NewLineMode.Auto)
                    {
                        UpdateTextLines();
                    }
                }
            }
        }
        /// <summary>
        /// Whether or not this text label should be cut up into several horizontal lines, if the string doesn't properly fit in its boundaries.
        /// </summary>
        public NewLineMode NewLineMode
        {
            get { return mNewLineMode; }
            set
            {
                if (mNewLineMode != value)
                {
                    mNewLineMode = value;
                    // Any mode change rebuilds the lines, because each mode splits the text
                    // differently.
                    UpdateTextLines();
                }
            }
        }
        /// <summary>
        /// If this text label is broken up into multiple lines, how many tiles seperate each text line.
        /// </summary>
        public int NewLineSeparation
        {
            get { return nNewLineSeparation; }
            set { nNewLineSeparation = value; }
        }

        /// <summary>
        /// The string values broken up into different lines.
        /// </summary>
        public ICollection<String> TextLines { get { return this.mTextLines; } }

        #endregion

        #region Methods

        #region Operational

        /// <summary>
        /// Constructs a text label with these boundaries.
        /// </summary>
        /// <param name="bounds">The boundaries of the text label.</param>
        public Label(Rectangle bounds)
            : base(bounds)
        {
        }
        /// <summary>
        /// Constructs a text label with these boundaries.
        /// </summary>
        /// <param name="x">The x position of the label.</param>
        /// <param name="y">The y position of the label.</param>
        /// <param name="width">The width position of the label.</param>
        /// <param name="height">The height position of the label.</param>
        public Label(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
        }
        /// <summary>
        /// Constructs a text label with these boundaries and attaches it to a Frame.
        /// </summary>
        /// <param name="bounds">The boundaries of the text label.</param>
        /// <param name="parentFrame">The frame in which to attach this text label.</param>
        public Label(Rectangle bounds, Frame parentFrame)
            : base(bounds, parentFrame)
        {
        }
        /// <summary>
        /// Constructs a text label with these boundaries and attaches it to a Frame.
        /// </summary>
        /// <param name="x">The x position of the label.</param>
        /// <param name="y">The y position of the label.</param>
        /// <param name="width">The width position of the label.</param>
        /// <param name="height">The height position of the label.</param>
        /// <param name="parentFrame">The frame in which to attach this text label.</param>
        public Label(int x, int y, int width, int height, Frame parentFrame)
            : base(x, y, width, height, parentFrame)
        {
        }

        /// <summary>
        /// Rebuilds mTextLines from mText under the current mode. Null or empty text leaves no
        /// lines at all.
        /// </summary>
        private void UpdateTextLines()
        {
            this.mTextLines.Clear();

            if (this.mText == null || this.mText == "")
            {
                return;
            }

            switch (this.mNewLineMode)
            {
                case NewLineMode.Auto:
                    {
                        // Replace any strange characters.
                        StringBuilder sbAllText = new StringBuilder(mText);
                        // Newlines, along with any space next to them, are turned into single
                        // spaces so Auto mode relies only on its own breaks. A single pass over
                        // double spaces leaves some runs, and the empty words those produce are
                        // skipped below.
                        sbAllText = sbAllText.Replace("\n ", " ");
                        sbAllText = sbAllText.Replace(" \n", " ");
                        sbAllText = sbAllText.Replace("\n", " ");
                        sbAllText = sbAllText.Replace("  ", " ");

                        string[] strWords = sbAllText.ToString().Split(' ');
                        sbAllText.Remove(0, sbAllText.Length);

                        // The index moves forward only when a word has been placed. After an
                        // ordinary overflow the same word is tried again on a fresh line.
                        for (int index = 0, wordIndex = 0; index < strWords.Length; )
                        {
                            if (strWords[index] == "")
                            {
                                ++index;
                                continue;
                            }

                            if (strWords[index] == "\t")
                            {
                                // A word made of just a tab becomes four spaces, with no
                                // separating space before it and no width check.
                                sbAllText.Append("    ");
                                ++index;
                                continue;
                            }

                            if (wordIndex > 0)
                            {
                                sbAllText = sbAllText.Append(" ");
                            }
                            // Tabs inside a word are expanded in the word itself, so the width
                            // checks and removals below use the length that was appended.
                            strWords[index] = strWords[index].Replace("\t", "    ");
                            sbAllText = sbAllText.Append(strWords[index]);
                            Vector2 v2Check = Font.MeasureString(sbAllText);
                            v2Check *= TextScale;

                            // The whole candidate line is measured at scale. Example: at scale 2,
                            // a 60 pixel measurement counts as 120 against the width.
                            if ((int)v2Check.X > Bounds.Width)
                            {
                                // A word wider than the bounds on its own gets a line to itself
                                // and may overflow, since it could not fit on any line.
                                if ((Font.MeasureString(strWords[index]).X * TextScale) > Bounds.Width)
                                {
                                    // This particular string won't fit on the amount of space allotted?  Oh snap, man.  Replace the current one with the current, and then add the current string as a new one.
                                    sbAllText.Remove(sbAllText.Length - strWords[index].Length, strWords[index].Length);
                                    if (wordIndex > 0)
                                    {
                                        sbAllText.Remove(sbAllText.Length - 1, 1);
                                    }
                                    // When the wide word is the first on a line, there is no
                                    // line before it to store.
                                    if (sbAllText.ToString() != "")
                                        mTextLines.Add(sbAllText.ToString());
                                    sbAllText.Remove(0, sbAllText.Length);
                                    wordIndex = 0;
                                    mTextLines.Add(strWords[index]);
                                    sbAllText.Remove(0, sbAllText.Length);
                                    wordIndex = 0;
                                    ++index;
                                }
                                else
                                {
                                    // Too bad, spaghetti torpedo.  We need to add this to a new string.  Oh snap.
                                    sbAllText.Remove(sbAllText.Length - strWords[index].Length, strWords[index].Length);
                                    if (wordIndex > 0)
                                    {
                                        sbAllText.Remove(sbAllText.Length - 1, 1);
                                    }
                                    // Stores the line that was full. The word that overflowed is
                                    // measured again at the start of the next line.
                                    mTextLines.Add(sbAllText.ToString());
                                    sbAllText.Remove(0, sbAllText.Length);
                                    wordIndex = 0;
                                }
                            }
                            else
                            {
                                ++index;
                                ++wordIndex;
                            }
                        }
                        if (sbAllText.ToString() != "")
                        {
                            this.mTextLines.Add(sbAllText.ToString());
                        }
                    }
                    break;
                case NewLineMode.Manual:
                    {
                        // In Manual mode this overwrites the stored text itself, so Text then
                        // returns tabs already expanded.
                        this.mText = this.mText.Replace("\t", "    ");
                        string[] strWords = this.mText.Split('\n');
                        for (int index = 0; index < strWords.Length; ++index)
                        {
                            this.mTextLines.Add(strWords[index]);
                        }
                    }
                    break;
                case NewLineMode.None:
                    {
                        this.mTextLines.Add(mText);
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws this text label.
        /// </summary>
        public override void Draw()
        {
            if (!this.IsVisible)
            {
                return;
            }

            base.Draw();

            // Total block height comes from the line height kept from the previous draw. On the
            // first draw this is zero, so the text starts out centered one frame later.
            int nTotalHeight = this.mTextLines.Count * (int)this.mTextLastDrawnSize.Y + ((this.mTextLines.Count - 1) * this.nNewLineSeparation);
            // Starts drawing half the block's height above the vertical center, which centers the
            // whole set of lines.
            int nLastDrawnY = this.FinalBounds.Top + (int)(this.FinalBounds.Height / 2.0f) - (nTotalHeight / 2);

            for (int index = 0; index < this.mTextLines.Count; ++index)
            {
                this.mTextLastDrawnSize = this.Font.MeasureString(this.mTextLines[index]);
                this.mTextLastDrawnSize *= this.TextScale;

                if (this.TextAlign == TextAlign.Left)
                {
                    this.mTextLastDrawnPosition = new Vector2(this.FinalBounds.Left, nLastDrawnY);
                }
                else if (this.TextAlign == TextAlign.Center)
                {
                    // The center is truncated to whole pixels, which keeps the text on pixel
                    // boundaries.
                    this.mTextLastDrawnPosition = new Vector2(this.FinalBounds.Left + (int)(this.FinalBounds.Width / 2.0f) - (int)(this.mTextLastDrawnSize.X / 2.0f), nLastDrawnY);
                }
                else if (this.TextAlign == TextAlign.Right)
                {
                    this.mTextLastDrawnPosition = new Vector2(this.FinalBounds.Right - this.mTextLastDrawnSize.X, nLastDrawnY);
                }

                if (index < this.mTextLines.Count)
                {
                    GameCore.mSpriteBatch.DrawString(this.Font, this.mTextLines[index], this.mTextLastDrawnPosition, this.ApplyOpacityToColor(this.ForeColor), 0.0f, Vector2.Zero, this.TextScale, SpriteEffects.None, 1.0f);
                }

                // Each line moves down by its own measured height plus the separation.
                nLastDrawnY += (int)this.mTextLastDrawnSize.Y + this.nNewLineSeparation;
            }
        }

        #endregion

        #endregion
    }
}
