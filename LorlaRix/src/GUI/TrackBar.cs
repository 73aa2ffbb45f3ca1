using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LorlaRix.Sensor;

namespace LorlaRix.GUI
{
    /// <summary>
    /// A TrackBar is a control to allow the user to change a value within a range by changing an on-screen bar.
    /// </summary>
    public class TrackBar : Control
    {
        /// <summary>
        /// A static field for the gamepad index that controls the trackbar. It is set to PlayerIndex.One by default, but can be changed by the application.
        /// </summary>
        public static PlayerIndex ms_eControllingIndex = PlayerIndex.One;

        /// <summary>
        /// The minimum value to which the TrackBar can be set.
        /// </summary>
        float mMinimum = 0;

        /// <summary>
        /// The maximum value to which the TrackBar can be set.
        /// </summary>
        float mMaximum = 1;

        /// <summary>
        /// The amount by which to increment or decrement the TrackBar Value when accessed via input.
        /// </summary>
        float mIncrement = 0.05f;
        
        /// <summary>
        /// The current value of the TrackBar, between the minimum and maximum, inclusively.
        /// </summary>
        float mValue = 0;

        /// <summary>
        /// The fill texture to draw within the rectangle specified by the FillBounds. Will be scaled with the trackbar bar.
        /// </summary>
        Texture2D mFillTexture;

        /// <summary>
        /// The texture rectangle within the texture where to draw the fill.
        /// </summary>
        Rectangle mFillBounds;
        
        /// <summary>
        /// The direction in which the fill texture will progress in the trackbar bar.
        /// </summary>
        TrackBarFillDirection m_eFillDirection = TrackBarFillDirection.LeftToRight;


        /// <summary>
        /// Initializes a new instance of the <see cref="TrackBar" /> class.
        /// </summary>
        /// <param name="bounds">The bounds of the TrackBar.</param>
        public TrackBar(Rectangle bounds)
            : base(bounds)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackBar" /> class.
        /// </summary>
        /// <param name="x">The X position of the TrackBar.</param>
        /// <param name="y">The Y position of the TrackBar.</param>
        /// <param name="width">The width of the TrackBar.</param>
        /// <param name="height">The height of the TrackBar.</param>
        public TrackBar(int x, int y, int width, int height)
            : base(x, y, width, height)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackBar" /> class.
        /// </summary>
        /// <param name="bounds">The bounds of the TrackBar.</param>
        /// <param name="parentFrame">The parent frame to which to add the TrackBar after it's constructed.</param>
        public TrackBar(Rectangle bounds, Frame parentFrame)
            : base(bounds, parentFrame)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackBar" /> class.
        /// </summary>
        /// <param name="x">The X position of the TrackBar.</param>
        /// <param name="y">The Y position of the TrackBar.</param>
        /// <param name="width">The width of the TrackBar.</param>
        /// <param name="height">The height of the TrackBar.</param>
        /// <param name="parentFrame">The parent frame to which to add the TrackBar after it's constructed.</param>
        public TrackBar(int x, int y, int width, int height, Frame parentFrame)
            : base(x, y, width, height, parentFrame)
        {

        }

        /// <summary>
        /// Called by all constructors to finish the initialization of the control.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Focusable is required because mouse dragging and keyboard or gamepad stepping only
            // act while the control has focus.
            IsFocusable = true;

            // Set the fill bounds to the entire thing, by default.
            mFillBounds = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
        }

        /// <summary>
        /// Gets or sets the minimum value to which the TrackBar can be set.
        /// </summary>
        /// <value>The minimum value to which the TrackBar can be set.</value>
        public float Minimum
        {
            get { return mMinimum; }
            // Minimum is stored as given and Maximum or Value are not re-clamped here, so raising
            // Minimum above Maximum leaves an inverted range until Maximum or Value is set again.
            set { mMinimum = value; }
        }

        /// <summary>
        /// Gets or sets the maximum value to which the TrackBar can be set.
        /// </summary>
        /// <value>The maximum value to which the TrackBar can be set.</value>
        public float Maximum
        {
            get { return mMaximum; }
            set
            {
                mMaximum = value;
                // Maximum is clamped up to Minimum so the range never inverts through this setter;
                // an existing Value above the new Maximum is not pulled down until Value is next
                // assigned.
                if (mMaximum < Minimum)
                    mMaximum = Minimum;
            }
        }

        /// <summary>
        /// Gets or sets the amount by which to increment or decrement the TrackBar Value when accessed via input.
        /// </summary>
        /// <value>The amount by which to increment or decrement the TrackBar Value when accessed via input.</value>
        public float Increment
        {
            get { return mIncrement; }
            // Only StepUp and StepDown use this; the keyboard and gamepad paths in UpdateInput
            // move by elapsed seconds instead, one full unit of Value per second of held input.
            set { mIncrement = value; }
        }

        /// <summary>
        /// Gets or sets the current value of the TrackBar, between the minimum and maximum, inclusively.
        /// </summary>
        /// <value>The current value of the TrackBar, between the minimum and maximum, inclusively.</value>
        public float Value
        {
            get { return mValue; }
            set
            {
                // Minimum is applied before Maximum, so if the range is ever inverted the Maximum
                // check wins and Value ends at Maximum.
                mValue = value;
                if (mValue < Minimum)
                    mValue = Minimum;
                if (mValue > Maximum)
                    mValue = Maximum;
            }
        }

        /// <summary>
        /// Gets or sets the fill texture to draw within the rectangle specified by the FillBounds. Will be scaled with the trackbar bar.
        /// </summary>
        /// <value>The fill texture to draw within the rectangle specified by the FillBounds. Will be scaled with the trackbar bar.</value>
        public Texture2D FillTexture
        {
            get { return mFillTexture; }
            set { mFillTexture = value; }
        }

        /// <summary>
        /// Gets or sets the texture rectangle within the texture where to draw the fill.
        /// </summary>
        /// <value>The texture rectangle within the texture where to draw the fill.</value>
        public Rectangle FillBounds
        {
            get { return mFillBounds; }
            set { mFillBounds = value; }
        }

        /// <summary>
        /// Gets or sets the direction in which the fill texture will progress in the trackbar bar.
        /// </summary>
        /// <value>The direction in which the fill texture will progress in the trackbar bar.</value>
        public TrackBarFillDirection FillDirection
        {
            get { return m_eFillDirection; }
            set { m_eFillDirection = value; }
        }

        /// <summary>
        /// Increments the value of the TrackBar by the Increment value.
        /// </summary>
        public void StepUp()
        {
            // Goes through the Value setter, so repeated steps stop at Maximum instead of
            // overshooting; for example, 0.98 plus 0.05 becomes 1.
            Value += Increment;
        }

        /// <summary>
        /// Decrements the value of the TrackBar by the Increment value.
        /// </summary>
        public void StepDown()
        {
            Value -= Increment;
        }

        /// <summary>
        /// Draws the TrackBar.
        /// </summary>
        public override void Draw()
        {
            // The base draw runs before the visibility check, so the base control handles its own
            // hidden case and the fill is drawn on top of it.
            base.Draw();

            if (!IsVisible)
                return;

            // Calculate the percentage from the minimum to the maximum for the current value
            float fFillPercentage = (Value - Minimum) / (Maximum - Minimum);
            // Just in case someone's screwing with minimum / maximum, make sure a trackbar never has no size
            if ((Value == Minimum) && (Minimum == Maximum))
                fFillPercentage = 1;

            // Every enum value sets drawBounds below; an unlisted direction would leave
            // Rectangle.Empty and draw nothing.
            Rectangle drawBounds = Rectangle.Empty;
            switch ( m_eFillDirection )
            {
                case TrackBarFillDirection.LeftToRight:
                    // The width is truncated to whole pixels, so with a 100 pixel fill area a fill
                    // of 0.337 draws 33 pixels.
                    drawBounds = new Rectangle(FillBounds.X + FinalBounds.X, FillBounds.Y + FinalBounds.Y, (int)(FillBounds.Width * fFillPercentage), FillBounds.Height);
                    break;
                case TrackBarFillDirection.RightToLeft:
                    // The left edge is moved right by the unfilled part so the filled part hugs
                    // the right side; with width 100 and 30 percent, X is offset by 70 and the
                    // width is 30.
                    drawBounds = new Rectangle(FillBounds.X + FinalBounds.X + (int)(FillBounds.Width * (1.0f - fFillPercentage)), FillBounds.Y + FinalBounds.Y, (int)(FillBounds.Width * fFillPercentage), FillBounds.Height);
                    break;
                case TrackBarFillDirection.TopToBottom:
                    drawBounds = new Rectangle(FillBounds.X + FinalBounds.X, FillBounds.Y + FinalBounds.Y, FillBounds.Width, (int)(FillBounds.Height * fFillPercentage));
                    break;
                case TrackBarFillDirection.BottomToTop:
                    // Same as RightToLeft but vertical: the top is pushed down by the unfilled
                    // height so the fill grows up from the bottom edge.
                    drawBounds = new Rectangle(FillBounds.X + FinalBounds.X, FillBounds.Y + FinalBounds.Y + (int)(FillBounds.Height * (1.0f - fFillPercentage)), FillBounds.Width, (int)(FillBounds.Height * fFillPercentage));
                    break;
            }
            // Opacity is applied to ForeColor, which tints both the fill texture and the default
            // texture.
            Color drawColor = ApplyOpacityToColor(ForeColor);
            
            // Draw a rectangle at the X and Y coordinates of FillBounds to the width and height of FillBounds, but multiplied by the fill percentage
            if (FillTexture != null)
            {
                 // The source rectangle crops the texture with the same fraction and anchor side
                 // as the destination, so the texture is revealed rather than squashed; with a 200
                 // pixel wide texture at 25 percent LeftToRight, the source is 0,0,50,height.
                 Rectangle srcRect = Rectangle.Empty;
                switch ( m_eFillDirection )
                {
                    case TrackBarFillDirection.LeftToRight:
                        srcRect = new Rectangle(0, 0, (int)(FillTexture.Width * fFillPercentage), FillTexture.Height);
                        break;
                    case TrackBarFillDirection.RightToLeft:
                        srcRect = new Rectangle((int)(FillTexture.Width * (1.0f - fFillPercentage)), 0, (int)(FillTexture.Width * fFillPercentage), FillTexture.Height);
                        break;
                    case TrackBarFillDirection.TopToBottom:
                        srcRect = new Rectangle(0, 0, FillTexture.Width, (int)(FillTexture.Height * fFillPercentage));
                        break;
                    case TrackBarFillDirection.BottomToTop:
                        srcRect = new Rectangle(0, (int)(FillTexture.Height * (1.0f - fFillPercentage)), FillTexture.Width, (int)(FillTexture.Height * fFillPercentage));
                        break;
                }
                // This assumes the shared sprite batch is already between Begin and End when
                // controls are drawn.
                GameCore.mSpriteBatch.Draw(FillTexture, drawBounds, srcRect, drawColor, 0, Vector2.Zero, SpriteEffects.None, 0f);
            }
            else
            {
                // A null source rectangle stretches the whole default texture over the partial
                // bounds, tinted with ForeColor.
                GameCore.mSpriteBatch.Draw(Control.DefaultTexture, drawBounds, null, drawColor, 0, Vector2.Zero, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// Processes a mouse event that occurred within the control or that the control captured, such as when dragging.
        /// </summary>
        /// <param name="mouseEvent">The mouse event to process.</param>
        /// <param name="mouseButton">The mouse button involved in the event.</param>
        /// <returns><c>true</c> if the mouse event was processed by this control; <c>false</c> otherwise.</returns>
        public override bool ProcessMouse(MouseEvent mouseEvent, MouseButtons mouseButton)
        {
            if (mouseEvent == MouseEvent.MouseDragged || mouseEvent == MouseEvent.MouseButtonDown)
            {
                // Only the left button moves the value, and only when the bar already has focus,
                // so the click that gives focus may not move the value until a later event.
                if (mouseButton == MouseButtons.LeftButton && IsFocused)
                {
                    // Figure out what percentage of the trackbar bar we're at, by getting the difference from the mouse and the edge the fill grows from, then dividing that by the length along the fill
                    // For example, with Left 100, Width 200 and the mouse at 150, the result is
                    // 0.25, or 0.75 for a RightToLeft bar.
                    float fCalculatedPercent = ((float)SensorXNAMouse.MouseXPosition - (float)FinalBounds.Left) / (float)FinalBounds.Width;
                    if (m_eFillDirection == TrackBarFillDirection.TopToBottom || m_eFillDirection == TrackBarFillDirection.BottomToTop)
                        fCalculatedPercent = ((float)SensorXNAMouse.MouseYPosition - (float)FinalBounds.Top) / (float)FinalBounds.Height;
                    if (m_eFillDirection == TrackBarFillDirection.RightToLeft || m_eFillDirection == TrackBarFillDirection.BottomToTop)
                        fCalculatedPercent = 1.0f - fCalculatedPercent;
                    if (fCalculatedPercent < 0.0f)
                        Value = Minimum;
                    else if (fCalculatedPercent > 1.0f)
                        Value = Maximum;
                    else
                    {
                        Value = Minimum + (Maximum - Minimum) * fCalculatedPercent;
                    }
                }
            }
            // The base is always called after the value change so that the usual focus and capture
            // handling still happens.
            return base.ProcessMouse(mouseEvent, mouseButton);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // When Tag holds a FloatWrapper, the current Value is pushed into it once per update,
            // so outside code can read the slider through that wrapper. This is one-way: changes
            // to the wrapper are not read back.
            if (Tag != null && Tag is FloatWrapper)
                (Tag as FloatWrapper).Value = Value;
        }

        /// <summary>
        /// Returns true when this frame's input changed the value. The change goes through the
        /// Value setter, so it is clamped. Gamepad input is checked before the keyboard, and only
        /// one input source is applied per frame.
        /// </summary>
        public override bool UpdateInput()
        {
            switch ( m_eFillDirection )
            {
                case TrackBarFillDirection.LeftToRight:
                    // The thumbstick is read in a plus or minus 0.5 dead zone. Past it, the
                    // stick's actual deflection scales the rate, so a full tilt moves Value 1 per
                    // second and a 0.6 tilt moves it 0.6 per second.
                    if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X > 0.5f || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X < -0.5f)
                    {
                        Value = Value + SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X * (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Left))
                    {
                        Value = Value - (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Right))
                    {
                        Value = Value + (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    break;
                case TrackBarFillDirection.RightToLeft:
                    if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X > 0.5f || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X < -0.5f)
                    {
                        // The sign is inverted so that pushing the stick left moves Value up,
                        // which matches a fill that grows leftward.
                        Value = Value + SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.X * (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds * -1.0f;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Left))
                    {
                        // The keys are swapped too: Left increases Value because the fill grows
                        // from the right edge.
                        Value = Value + (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Right))
                    {
                        Value = Value - (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    break;
                case TrackBarFillDirection.TopToBottom:
                    if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y > 0.5f || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y < -0.5f)
                    {
                        // XNA reports stick Y as positive when pushed up, so the sign is inverted
                        // to make pushing down grow a fill that runs downward.
                        Value = Value + SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y * (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds * -1.0f;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Up))
                    {
                        Value = Value - (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Down))
                    {
                        Value = Value + (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    break;
                case TrackBarFillDirection.BottomToTop:
                    if (SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y > 0.5f || SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y < -0.5f)
                    {
                        // No inversion here: pushing up raises Value, which matches a fill that
                        // grows from the bottom.
                        Value = Value + SensorXNAGamePad.GetCurrentGamePadState(ms_eControllingIndex).ThumbSticks.Left.Y * (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Up))
                    {
                        Value = Value + (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    else if (SensorXNAKeyboard.IsKeyDown(Keys.Down))
                    {
                        Value = Value - (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
}
