/*
 * A colour bar control, horizontal or vertical, whose float Value runs from 0 to the last index of
 * a shared list of blend colours and picks a point between two neighbouring colours. Mouse drags,
 * the left thumbstick and the arrow keys move Value. Each Update turns Value into SelectedColor by
 * linear interpolation and copies that colour into a ColorWrapper held in Tag. Setting
 * SelectedColor works the other way: it reduces the colour to a pure hue and searches the blend
 * list for the Value that yields it, so the getter only shows the new colour after the next
 * Update. DrawDeferred paints the bar through a shared shader effect and, when horizontal, draws a
 * diamond marker at Value.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

using LorlaRix;
using LorlaRix.GUI;
using LorlaRix.Sensor;

namespace LorlaRix.GUI
{
    /// <summary>
    /// Value is a position along ms_oBlendColors. Its whole part is the index of the lower colour
    /// and its fraction is the blend toward the next one, so 1.5 is halfway from red to magenta.
    /// </summary>
    public class ColorSelector : Control
    {
        #region Properties
        /// <summary>
        /// mMinimum has no assignment in this class, so it stays 0, which is the index of the first
        /// blend colour.
        /// </summary>
        public float Minimum 
        { 
            get { return mMinimum; }
        }

        /// <summary>
        /// Every constructor sets this to the last blend index. That is 8 with the nine colours the
        /// static constructor adds, so the top of the range selects white.
        /// </summary>
        public float Maximum
        { 
            get { return mMaximum; }
        }

        public float Increment
        {
            set { mIncrement = value; }
            get { return mIncrement; }
        }

        /// <summary>
        /// Clamping to [Minimum, Maximum] keeps (int)Value a valid index in Update and holds mouse,
        /// stick and key input inside the bar; for example, 9.3 becomes 8.
        /// </summary>
        public float Value
        {
            set
            {
                mValue = value;
                if (mValue < Minimum) mValue = Minimum;
                if (mValue > Maximum) mValue = Maximum;
            }
            get { return mValue; }
        }

        public override bool IsDeferred
        {
            get { return true; }
        }

        public Color SelectedColor
        {
            get { return m_oSelectedColor; }
            set
            {
                // This is a copy of the incoming colour with alpha forced to 255, because every
                // blend colour is opaque and Color equality compares alpha as well.
                Color colorToFind = value;
                colorToFind.A = 255;
                //See if it is a set value
                for (int iColorIndex = 0; iColorIndex < ms_oBlendColors.Count; ++iColorIndex)
                {
                    // The exact match runs first, over all nine entries including black and white,
                    // which the hue reduction below would lose. Red matches index 1 before its
                    // duplicate at index 7.
                    if (colorToFind == ms_oBlendColors[iColorIndex])
                    {
                        Value = iColorIndex;
                        return;
                    }
                }
                //Filter out arbitrary colors
                if (colorToFind.B <= colorToFind.R && colorToFind.B <= colorToFind.G)
                {
                    // Each branch finds the smallest channel and zeroes it, then scales the
                    // largest channel to 255 and the remaining one by the same factor, so the
                    // colour becomes a pure hue with one channel at 0 and one at 255. For example,
                    // (200, 100, 50) has blue smallest and red largest, giving B = 0, G =
                    // (byte)(100 * 255/200) = 127 and R = 255, so (255, 127, 0).
                    if (colorToFind.R > colorToFind.G)
                    {
                        // When the smallest channel ties with the middle one, both are dropped.
                        // Light pink (255, 200, 200) ends as pure red, and grey (100, 100, 100)
                        // ends as (0, 255, 0).
                        if (colorToFind.B == colorToFind.G)
                            colorToFind.G = 0;
                        colorToFind.B = 0;
                        // The factor 255/R is at least 1 because R is the largest channel here,
                        // and the byte cast truncates, so 127.5 becomes 127.
                        colorToFind.G = (byte)(colorToFind.G * (255f / colorToFind.R));
                        colorToFind.R = 255;
                    }
                    else
                    {
                        if (colorToFind.B == colorToFind.R)
                            colorToFind.R = 0;
                        colorToFind.B = 0;
                        colorToFind.R = (byte)(colorToFind.R * (255f / colorToFind.G));
                        colorToFind.G = 255;
                    }
                }
                else if (colorToFind.G <= colorToFind.R && colorToFind.G <= colorToFind.B)
                {
                    if (colorToFind.R > colorToFind.B)
                    {
                        if (colorToFind.G == colorToFind.B)
                            colorToFind.B = 0;
                        colorToFind.G = 0;
                        colorToFind.B = (byte)(colorToFind.B * (255f / colorToFind.R));
                        colorToFind.R = 255;
                    }
                    else
                    {
                        if (colorToFind.G == colorToFind.R)
                            colorToFind.R = 0;
                        colorToFind.G = 0;
                        // B is the largest channel here and is above zero, since pure black
                        // already returned in the first loop, so the divisor is nonzero.
                        colorToFind.R = (byte)(colorToFind.R * (255f / colorToFind.B));
                        colorToFind.B = 255;
                    }
                }
                else if (colorToFind.R <= colorToFind.G && colorToFind.R <= colorToFind.B)
                {
                    if (colorToFind.G > colorToFind.B)
                    {
                        if (colorToFind.R == colorToFind.B)
                            colorToFind.B = 0;
                        colorToFind.R = 0;
                        colorToFind.B = (byte)(colorToFind.B * (255f / colorToFind.G));
                        colorToFind.G = 255;
                    }
                    else
                    {
                        if (colorToFind.R == colorToFind.G)
                            colorToFind.G = 0;
                        colorToFind.R = 0;
                        colorToFind.G = (byte)(colorToFind.G * (255f / colorToFind.B));
                        colorToFind.B = 255;
                    }
                }
                //See if it is a set value
                for (int iColorIndex = 0; iColorIndex < ms_oBlendColors.Count - 1; ++iColorIndex)
                {
                    // This second exact match covers the hues only. White is left out because a
                    // reduced colour always has a zero channel.
                    if (colorToFind == ms_oBlendColors[iColorIndex])
                    {
                        Value = iColorIndex;
                        return;
                    }
                }

                //Mix
                for (int iColorIndex = 0; iColorIndex < ms_oBlendColors.Count - 1; ++iColorIndex)
                {
                    // This loop looks for the first neighbouring pair whose three channels each
                    // lie between the pair's two values, in either direction. It then turns the
                    // one channel that lies strictly between 0 and 255 into a fraction of the way
                    // from left to right.
                    Color left = ms_oBlendColors[iColorIndex];
                    Color right = ms_oBlendColors[iColorIndex + 1];

                    bool redInside = false;
                    bool greenInside = false;
                    bool blueInside = false;

                    if ((left.R >= colorToFind.R && colorToFind.R >= right.R) ||
                        (left.R <= colorToFind.R && colorToFind.R <= right.R))
                    {
                        redInside = true;
                    }
                    if ((left.G >= colorToFind.G && colorToFind.G >= right.G) ||
                        (left.G <= colorToFind.G && colorToFind.G <= right.G))
                    {
                        greenInside = true;
                    }
                    if ((left.B >= colorToFind.B && colorToFind.B >= right.B) ||
                        (left.B <= colorToFind.B && colorToFind.B <= right.B))
                    {
                        blueInside = true;
                    }

                    // Example: orange (255, 127, 0) fails every pair until yellow (index 6) to red
                    // (index 7). Red is 255, so green decides, and because green falls from 255 to
                    // 0, per = 127/255 ≈ 0.498 and Value = 6 + (1 - 0.498) ≈ 6.502. Update turns
                    // that back into about (255, 127, 0).
                    if (redInside && blueInside && greenInside)
                    {
                        // Channels at 0 or 255 are skipped because they are the pair's fixed ends;
                        // a reduced hue has at most one channel strictly between them.
                        if (colorToFind.R != 255 && colorToFind.R != 0)
                        {
                            //red is changing
                            if (left.R < right.R)
                            {
                                float per = (float)(colorToFind.R - left.R) / (right.R - left.R);
                                Value = iColorIndex + per;
                            }
                            else if (left.R > right.R)
                            {
                                float per = (float)(colorToFind.R - right.R) / (left.R - right.R);
                                // When the channel falls from left to right, per is measured from
                                // the right end, so 1 - per gives the distance from the left
                                // colour, which is where Update interpolates from.
                                Value = iColorIndex + (1 - per);
                            }
                            else
                            {
                                // A channel whose ends are equal cannot vary along this pair, so
                                // the lower index is used.
                                Value = iColorIndex;
                            }
                        }
                        else if (colorToFind.G != 255 && colorToFind.G != 0)
                        {
                            //green is changing
                            if (left.G < right.G)
                            {
                                float per = (float)(colorToFind.G - left.G) / (right.G - left.G);
                                Value = iColorIndex + per;
                            }
                            else if (left.G > right.G)
                            {
                                float per = (float)(colorToFind.G - right.G) / (left.G - right.G);
                                Value = iColorIndex + (1 - per);
                            }
                            else
                            {
                                Value = iColorIndex;
                            }
                        }
                        else if (colorToFind.B != 255 && colorToFind.B != 0)
                        {
                            //blue is changing
                            if (left.B < right.B)
                            {
                                float per = (float)(colorToFind.B - left.B) / (right.B - left.B);
                                Value = iColorIndex + per;
                            }
                            else if (left.B > right.B)
                            {
                                float per = (float)(colorToFind.B - right.B) / (left.B - right.B);
                                Value = iColorIndex + (1 - per);
                            }
                            else
                            {
                                Value = iColorIndex;
                            }
                        }
                        // The first segment that holds the colour is its own; the last one, red
                        // to white, would also hold any colour with full red.
                        return;
                    }
                }
            }
        }
        #endregion

        #region Static Variables
        /// <summary>
        /// This is the gamepad whose left thumbstick UpdateInput reads; it is shared by every
        /// selector.
        /// </summary>
        public static PlayerIndex ms_eControllingIndex = PlayerIndex.One;
        /// <summary>
        /// These are the pixels between the control bounds and the painted bar on each side; the
        /// border and marker sizes in DrawDeferred are derived from this value.
        /// </summary>
        public static int ms_nControlBoundsBuffer = 8;
        /// <summary>
        /// This is the width of the BackColor frame drawn around the bar and of the marker line.
        /// </summary>
        public static int ms_nWhiteBorderWidth = 2;

        /// <summary>
        /// This shared shader paints the gradient. DrawDeferred draws nothing while it is null, and
        /// uses technique 0 for horizontal bars and technique 1 for vertical ones.
        /// </summary>
        public static Effect ms_oColorBarEffect = null;
        /// <summary>
        /// This optional shader parameter receives the control's Opacity before each draw.
        /// </summary>
        public static EffectParameter ms_oColorBarAlphaParam = null;

        /// <summary>
        /// These are the gradient stops, in order, that Value indexes; the static constructor fills
        /// the list once.
        /// </summary>
        public static List<Color> ms_oBlendColors = new List<Color>(7);
        #endregion

        #region Local Variables
        private float mMinimum;
        private float mMaximum = 1;
        private float mIncrement = 0.05f;
        private float mValue;
        /// <summary>
        /// Update recomputes this from Value; the SelectedColor setter does not write it.
        /// </summary>
        private Color m_oSelectedColor = Color.White;
        /// <summary>
        /// The orientation chooses the input axis, the shader technique, and whether the marker is
        /// drawn.
        /// </summary>
        private ColorSelectorOrientation m_eOrientation;
        #endregion

        #region Constructor
        /// <summary>
        /// Every constructor sets mMaximum from the list, which the static constructor has already
        /// filled, so the range is 0 to 8.
        /// </summary>
        public ColorSelector(Rectangle bounds)
            : base(bounds)
        {
            mMaximum = ms_oBlendColors.Count - 1;
        }

        public ColorSelector(int x, int y, int width, int height)
            : base(x, y, width, height) 
        {
            mMaximum = ms_oBlendColors.Count - 1;
        }

        public ColorSelector(Rectangle bounds, Frame parentFrame)
            : base(bounds, parentFrame) 
        {
            mMaximum = ms_oBlendColors.Count - 1;
        }

        public ColorSelector(int x, int y, int width, int height, Frame parentFrame)
            : base(x, y, width, height, parentFrame) 
        {
            mMaximum = ms_oBlendColors.Count - 1;
        }
        #endregion

        #region Static Constructors
        /// <summary>
        /// There are nine stops: black, red, magenta, blue, cyan, green, yellow, red again, and
        /// white. The bar therefore goes from black around the hue ring back to red, and then on to
        /// white.
        /// </summary>
        static ColorSelector()
        {
            ms_oBlendColors.Add(new Color((byte)0, (byte)0, (byte)0));
            ms_oBlendColors.Add(new Color((byte)255, (byte)0, (byte)0));
            ms_oBlendColors.Add(new Color((byte)255, (byte)0, (byte)255));
            ms_oBlendColors.Add(new Color((byte)0, (byte)0, (byte)255));
            ms_oBlendColors.Add(new Color((byte)0, (byte)255, (byte)255));
            ms_oBlendColors.Add(new Color((byte)0, (byte)255, (byte)0));
            ms_oBlendColors.Add(new Color((byte)255, (byte)255, (byte)0));
            ms_oBlendColors.Add(new Color((byte)255, (byte)0, (byte)0));
            ms_oBlendColors.Add(new Color((byte)255, (byte)255, (byte)255));
        }
        #endregion

        #region Methods
        protected override void Initialize()
        {
            base.Initialize();
            // Focus is what lets ProcessMouse move Value during a drag.
            IsFocusable = true;
        }

        public override void Update(GameTime gameTime)
        {
            // Truncation gives the lower stop and the fraction is the blend weight. Value 2.25
            // blends magenta toward blue by 0.25, giving about (191, 0, 255).
            int lowerColorIndex = (int)Value;
            // At Value 8, the top of the clamped range, there is no next stop, so white is used as
            // is rather than reading past the end of the list.
            if (lowerColorIndex == ms_oBlendColors.Count - 1)
            {
                m_oSelectedColor = ms_oBlendColors[lowerColorIndex];
            }
            else
            {
                Vector3 lowerColor;
                Vector3 upperColor;
                Vector3 mixedColor;
                lowerColor = ms_oBlendColors[lowerColorIndex].ToVector3();
                upperColor = ms_oBlendColors[lowerColorIndex + 1].ToVector3();
                mixedColor = Vector3.Lerp(lowerColor, upperColor, Value - lowerColorIndex);
                m_oSelectedColor = new Color(mixedColor);
            }
            // Each frame the result is written into a ColorWrapper stored in Tag, so whatever
            // holds that wrapper follows the selector.
            if (Tag != null && Tag is ColorWrapper)
            {
                ((ColorWrapper)Tag).Value = SelectedColor;
            }
            base.Update(gameTime);
        }

        public override bool ProcessMouse(MouseEvent mouseEvent, MouseButtons mouseButton)
        {
            // Both drag and plain move events count, as long as the left button is reported and
            // the control has focus.
            if(mouseEvent == MouseEvent.MouseDragged || mouseEvent == MouseEvent.MouseMoved)
            {
                if(mouseButton == MouseButtons.LeftButton)
                {
                    if(IsFocused)
                    {
                        if(SensorXNAMouse.MouseXPosition < FinalBounds.Left)
                        {
                            Value = Minimum;
                        }
                        else if(SensorXNAMouse.MouseXPosition > FinalBounds.Right)
                        {
                            Value = Maximum;
                        }
                        else
                        {
                            // The mouse X is mapped across the full control bounds to the range;
                            // 50 pixels into a 200-pixel-wide control gives 0.25 and Value 2,
                            // which is magenta. Positions outside the bounds clamp to the ends.
                            float valuePercentage = (float)(SensorXNAMouse.MouseXPosition - FinalBounds.Left) / FinalBounds.Width;
                            Value = Minimum + (Maximum - Minimum) * valuePercentage;
                        }
                    }
                }
            }
            // The base handler runs for every event, whether or not Value changed.
            return base.ProcessMouse(mouseEvent, mouseButton);
        }

        public override bool UpdateInput()
        {
            // Only one input is applied per call, and the stick is checked before the keys.
            // Returning true tells the caller the input was used.
            switch (m_eOrientation)
            {
                case ColorSelectorOrientation.Horizontal:
                    // The stick has a dead zone of 0.5. Past it, the stick moves Value by its
                    // deflection times the frame time, so full tilt crosses one colour stop per
                    // second.
                    if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X > 0.5f || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X < -0.5f)
                    {
                        Value += SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X * (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Left))
                    {
                        // The keys move Value at a fixed rate of one stop per second.
                        Value -= (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Right))
                    {
                        Value += (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    break;
                case ColorSelectorOrientation.Vertical:
                    if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y > 0.5f || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y < -0.5f)
                    {
                        // Stick Y is negated so that pushing up lowers Value, matching the Up key.
                        Value += SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y * (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds * -1;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Up))
                    {
                        Value -= (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Down))
                    {
                        Value += (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    break;
            }
            
            return false;
        }

        public override void DrawDeferred()
        {
            if (ms_oColorBarEffect != null)
            {
                // The frame rectangle is inset by the buffer minus the border width, 6 pixels with
                // the defaults, so it shows as a 2-pixel BackColor border around the inner bar
                // drawn next.
                Rectangle colorBar = new Rectangle(FinalBounds.X + ms_nControlBoundsBuffer - ms_nWhiteBorderWidth, FinalBounds.Y + ms_nControlBoundsBuffer - ms_nWhiteBorderWidth,
                    FinalBounds.Width - ms_nControlBoundsBuffer * 2 + ms_nWhiteBorderWidth * 2, FinalBounds.Height - ms_nControlBoundsBuffer * 2 + ms_nWhiteBorderWidth * 2);
                GameCore.mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
                GameCore.mSpriteBatch.Draw(Control.DefaultTexture, colorBar, ApplyOpacityToColor(BackColor));
                GameCore.mSpriteBatch.End();

                // The technique index follows the orientation.
                switch (m_eOrientation)
                {
                    case ColorSelectorOrientation.Horizontal:
                        ms_oColorBarEffect.CurrentTechnique = ms_oColorBarEffect.Techniques[0];
                        break;
                    case ColorSelectorOrientation.Vertical:
                        ms_oColorBarEffect.CurrentTechnique = ms_oColorBarEffect.Techniques[1];
                        break;
                }
                if (ms_oColorBarAlphaParam != null)
                    ms_oColorBarAlphaParam.SetValue(Opacity);

                // The sprite batch is begun in immediate mode before the effect, so Begin applies
                // the sprite states and the pass then sets its shader; the pass is active when End
                // flushes the sprites, and is only ended after the batch has ended.
                GameCore.mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                ms_oColorBarEffect.Begin();
                ms_oColorBarEffect.CurrentTechnique.Passes[0].Begin();
                // The inner bar is inset by the full buffer and drawn white, so the effect's pass
                // decides its colour.
                Rectangle colorBarInner = new Rectangle(FinalBounds.X + ms_nControlBoundsBuffer, FinalBounds.Y + ms_nControlBoundsBuffer,
                    FinalBounds.Width - ms_nControlBoundsBuffer * 2, FinalBounds.Height - ms_nControlBoundsBuffer * 2);
                GameCore.mSpriteBatch.Draw(Control.DefaultTexture, colorBarInner, Color.White);
                GameCore.mSpriteBatch.End();
                ms_oColorBarEffect.CurrentTechnique.Passes[0].End();
                ms_oColorBarEffect.End();

                if(m_eOrientation == ColorSelectorOrientation.Horizontal)
                {
                    // The marker sits at Value's share of the range across the inner bar; Value 4
                    // of 8 on a 184-pixel bar places it 92 pixels in.
                    int markerX = colorBarInner.X + (int)((Value / Maximum) * colorBarInner.Width);
                    // With the defaults, the outer square is 20 pixels wide and the coloured one
                    // is 16, which leaves a 2-pixel border on each side.
                    int marginSize = ms_nWhiteBorderWidth * 2 + ms_nControlBoundsBuffer * 2;
                    int innerMarginSize = ms_nControlBoundsBuffer * 2;
                    // Both squares are placed at the same point and rotated by a quarter pi about
                    // their texture centre, so they become concentric diamonds centred on markerX
                    // at the bar's top edge.
                    Rectangle valueSquare = new Rectangle(markerX, colorBarInner.Top - ms_nWhiteBorderWidth / 2, marginSize, marginSize);
                    Rectangle valueSquareMiddle = new Rectangle(markerX, colorBarInner.Top - ms_nWhiteBorderWidth / 2, innerMarginSize, innerMarginSize);
                    GameCore.mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
                    GameCore.mSpriteBatch.Draw(Control.DefaultTexture, new Rectangle(markerX - ms_nWhiteBorderWidth / 2,
                        colorBar.Top, ms_nWhiteBorderWidth, colorBar.Height), ApplyOpacityToColor(BackColor));//Black line
                    GameCore.mSpriteBatch.Draw(Control.DefaultTexture, valueSquare, null, ApplyOpacityToColor(BackColor), 
                        MathHelper.PiOver4, new Vector2(DefaultTexture.Width / 2f, DefaultTexture.Height / 2f),
                        SpriteEffects.None, 0.0f);//Outer Border
                    GameCore.mSpriteBatch.Draw(Control.DefaultTexture, valueSquareMiddle, null, ApplyOpacityToColor(SelectedColor),
                        MathHelper.PiOver4, new Vector2(DefaultTexture.Width / 2f, DefaultTexture.Height / 2f),
                        SpriteEffects.None, 0.0f);//Color
                    // The same pair of diamonds is repeated lower down, offset by the bar height
                    // plus the border, so they sit at the bar's bottom edge.
                    GameCore.mSpriteBatch.Draw(Control.DefaultTexture, new Rectangle(valueSquare.X,
                        valueSquare.Y + colorBarInner.Height + ms_nWhiteBorderWidth, valueSquare.Width, valueSquare.Height), null, ApplyOpacityToColor(BackColor),
                        MathHelper.PiOver4, new Vector2(DefaultTexture.Width / 2f, DefaultTexture.Height / 2f),
                        SpriteEffects.None, 0.0f);//Dup Outer Border
                    GameCore.mSpriteBatch.Draw(Control.DefaultTexture, new Rectangle(valueSquareMiddle.X,
                        valueSquareMiddle.Y + colorBarInner.Height + ms_nWhiteBorderWidth, valueSquareMiddle.Width, valueSquareMiddle.Height), null, ApplyOpacityToColor(SelectedColor),
                        MathHelper.PiOver4, new Vector2(DefaultTexture.Width / 2f, DefaultTexture.Height / 2f),
                        SpriteEffects.None, 0.0f);//Dup Color
                    GameCore.mSpriteBatch.End();

                }
            }
        }
        #endregion
    }
}
