using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

using LorlaRix.Sensor;

namespace LorlaRix.GUI
{
    /// <summary>
    /// Class handling the creation of GUI controls such as buttons.
    /// </summary>
    public class Control
    {
        /// <summary>
        /// Default texture for all controls (Used if you set a Control's BackTexture to null).  Generally, this should be a white texture.
        /// </summary>
        public static Texture2D DefaultTexture;

        #region Variables

        //Calculated 
        protected Frame mParentFrame;
        /// <summary>
        /// Set on a left press while the mouse is over this control and cleared on every left
        /// release, so a click needs both the press and the release to land on it.
        /// </summary>
        protected bool bIsLeftMouseDownAndOver = false;
        /// <summary>
        /// Four slots, indexed by direction; entries stay null unless assigned elsewhere.
        /// </summary>
        protected Control[] mAdjacentControls = new Control[4];
        protected bool bIgnoreDefaultControlMovement = false;

        // Members
        private Point mLocation;
        /// <summary>
        /// Kept in step with mLocation: each setter of Location and Bounds rewrites the other, so
        /// the two never disagree on the top-left corner.
        /// </summary>
        private Rectangle mBounds;
        private Color mForeColor = Color.White;
        /// <summary>
        /// Fully transparent by default, so a control with no back color set draws an invisible
        /// background even though Draw still issues the sprite call.
        /// </summary>
        private Color mBackColor = Color.TransparentBlack;
        private Texture2D mBackTexture;
        private bool bIsMouseOver = false;
        private bool bIsFocusable = false;
        private bool bIsFocused = false;
        private bool bIsVisible = true;
        private bool bIsEnabled = true;
        /// <summary>
        /// Multiplies only the alpha channel in ApplyOpacityToColor; values outside 0 to 1 are not
        /// clamped.
        /// </summary>
        private float mOpacity = 1.0f;
        private ControlAnimator mControlAnimator;
        private object mTag;

        #endregion

        #region Properties

        /// <summary>
        /// The active location of this GUI control.
        /// </summary>
        public Point Location
        {
            get { return mLocation; }
            set
            {
                this.mLocation = value;
                // Only the position changes; the width and height of the old bounds are carried
                // over.
                this.mBounds = new Rectangle(mLocation.X, mLocation.Y, this.mBounds.Width, this.mBounds.Height);
            }
        }
        /// <summary>
        /// This control's boundaries in the scene.
        /// </summary>
        public Rectangle Bounds
        {
            get { return mBounds; }
            set
            {
                this.mBounds = value;
                // Location follows the new top-left corner so both properties report the same
                // position.
                this.mLocation = new Point(this.mBounds.Left, this.mBounds.Top);
            }
        }
        /// <summary>
        /// The final rectangular boundaries of this control, including final calculations to the final center of this Control's ParentFrame.
        /// </summary>
        public Rectangle FinalBounds
        {
            get
            {
                if (ParentFrame != null)
                {
                    // Offsets are added up the parent chain, since the parent's FinalBounds
                    // includes its own parent's offset. Example: bounds (10, 20) inside a frame
                    // whose final top-left is (100, 50) gives a final top-left of (110, 70).
                    return new Rectangle(this.Bounds.Left + ParentFrame.FinalBounds.Left, this.Bounds.Top + ParentFrame.FinalBounds.Top, this.Bounds.Width, this.Bounds.Height);
                }
                else
                {
                    return this.Bounds;
                }
            }
        }
        /// <summary>
        /// The left boundary of this GUI control.
        /// </summary>
        public int Left { get { return this.Bounds.Left; } }
        /// <summary>
        /// The right boundary (including the width) of this GUI control.
        /// </summary>
        public int Right { get { return this.Bounds.Right; } }
        /// <summary>
        /// The top boundary of this GUI control.
        /// </summary>
        public int Top { get { return this.Bounds.Top; } }
        /// <summary>
        /// The bottom boundary (including the height) of this GUI control.
        /// </summary>
        public int Bottom { get { return this.Bounds.Bottom; } }
        /// <summary>
        /// The center point of the panel.
        /// </summary>
        public Vector2 Center
        {
            get
            {
                // Integer division happens before the conversion to float, so an odd width loses
                // the half pixel: a width of 5 at left 0 gives a center X of 2, not 2.5.
                return new Vector2(Bounds.Left + Bounds.Width / 2, Bounds.Top + Bounds.Height / 2);
            }
        }
        /// <summary>
        /// The <i>final</i> center point of the panel.
        /// </summary>
        public Vector2 FinalCenter
        {
            get
            {
                return new Vector2(FinalBounds.Left + FinalBounds.Width / 2, FinalBounds.Top + FinalBounds.Height / 2);
            }
        }
        /// <summary>
        /// This GUI control's text color, font color, or what you like to call it.
        /// </summary>
        public Color ForeColor
        {
            get { return mForeColor; }
            set { mForeColor = value; }
        }
        /// <summary>
        /// This GUI control's background color.  Useful if you don't want to assign a background image or texture.
        /// </summary>
        public Color BackColor
        {
            get { return mBackColor; }
            set { mBackColor = value; }
        }
        /// <summary>
        /// The texture to draw as the background for this GUI control.
        /// </summary>
        public Texture2D BackTexture
        {
            get { return mBackTexture; }
            set { mBackTexture = value; }
        }
        /// <summary>
        /// The frame this GUI control is attached to, if any.
        /// </summary>
        public Frame ParentFrame
        {
            get { return mParentFrame; }
            set { mParentFrame = value; }
        }
        /// <summary>
        /// Returns whether or not the user's mouse is on top of this control in the display.
        /// </summary>
        public bool IsMouseOver
        {
            get { return bIsMouseOver; }
        }
        /// <summary>
        /// Returns whether or not the user can tab to this control.
        /// </summary>
        public bool IsFocusable
        {
            // A hidden or disabled control, or one inside a hidden or disabled frame, is never
            // focusable, whatever flag was set.
            get { return bIsFocusable && this.bIsVisible && this.bIsEnabled; }
            // If focus sits on a control that just became unfocusable, the parent frame moves it
            // on so focus does not stay on a control that can no longer take it.
            set { bIsFocusable = value; if (!bIsFocusable && IsFocused && this.mParentFrame != null) { this.mParentFrame.FocusNextControl(); } }
        }
        /// <summary>
        /// Returns whether or not the user's focus is on this control.
        /// </summary>
        public bool IsFocused
        {
            get { return bIsFocused; }
            set { bIsFocused = value; }
        }
        /// <summary>
        /// Returns whether or not this control is, in fact, visible.  Also, if the frame that this control is in is invisible, the control's IsVisible is also invisible.
        /// </summary>
        public bool IsVisible
        {
            // A hidden parent frame hides this control without changing its own flag, so showing
            // the frame again restores the control's previous state.
            get { if (this.mParentFrame != null && !this.mParentFrame.IsVisible) { return false; } return bIsVisible; }
            // Hiding the focused control passes focus to the next control in the frame.
            set { bIsVisible = value; if (!bIsVisible && IsFocused && this.mParentFrame != null) { this.mParentFrame.FocusNextControl(); } }
        }
        /// <summary>
        /// Returns whether or not this control can be interacted with by the player yet.  Also, if the frame this control is in is disabled, this control's IsEnabled is automatically disabled (false).
        /// </summary>
        public bool IsEnabled
        {
            // A disabled parent frame disables this control without touching its own flag.
            get { if (this.mParentFrame != null && !this.mParentFrame.IsEnabled) { return false; } return bIsEnabled; }
            // Disabling the focused control passes focus to the next control in the frame.
            set { bIsEnabled = value; if (!bIsEnabled && IsFocused && this.mParentFrame != null) { this.mParentFrame.FocusNextControl(); } }
        }
        /// <summary>
        /// Returns whether or not this control will be drawn at the end of the UI in the "Deferred" draw.
        /// </summary>
        public virtual bool IsDeferred { get { return false; } }
        /// <summary>
        /// The object that is watching and handling this control's animation and/or opacity.
        /// </summary>
        public ControlAnimator ControlAnimator { get { return this.mControlAnimator; } set { this.mControlAnimator = value; if (value != null) this.mControlAnimator.AnimatedControl = this; } }
        /// <summary>
        /// The opacity of this control, as a fraction (between 0.0f and 1.0f).
        /// </summary>
        public float Opacity { get { return mOpacity; } set { mOpacity = value; } }
        /// <summary>
        /// The adjacent controls this control choses to adjacentize to when the user presses a direction on the DPad (or W-A-S-D key).
        /// Indexed 0 = left, 1 = right, 2 = up, 3 = down, as Frame reads them.
        /// </summary>
        public Control[] AdjacentControls
        {
            get { return this.mAdjacentControls; }
        }
        /// <summary>
        /// Whether or not this control does NOT move when the user chooses to automatically reposition the mouse cursor around the UI occasionally, or will automatically find an ajanent control and keep up with it.
        /// False by default.
        /// </summary>
        public bool IgnoreDefaultControlMovement { get { return this.bIgnoreDefaultControlMovement; } set { this.bIgnoreDefaultControlMovement = value; } }
        /// <summary>
        /// A control's "tag", which can be used to store extra information about the control for the developer's own purposes.
        /// </summary>
        public object Tag { get { return this.mTag; } set { this.mTag = value; } }

        #endregion

        #region Events

        /// <summary>
        /// An event that is fired when the user clicks on this control or scrolls on this control.  This event is fired when the mouse releases its click on the control.
        /// </summary>
        public event ControlEventHandler ControlEvent;

        #endregion

        #region Methods

        #region Operational

        /// <summary>
        /// Constructs a GUI control with these boundaries.
        /// </summary>
        /// <param name="bounds">The boundaries of the control.</param>
        public Control(Rectangle bounds)
        {
            // Bounds is assigned before Initialize so that overrides of Initialize can already
            // read the position and size.
            this.Bounds = bounds;

            Initialize();
        }
        /// <summary>
        /// Constructs a GUI control with these boundaries and attaches it to a Frame.
        /// </summary>
        /// <param name="bounds">The boundaries of the control.</param>
        /// <param name="parentFrame">The frame in which to attach this control.</param>
        public Control(Rectangle bounds, Frame parentFrame)
        {
            this.Bounds = bounds;

            Initialize();
            // The control joins the frame only after Initialize has run, so the frame receives a
            // fully set-up control.
            parentFrame.AddChildControl(this);
        }
        /// <summary>
        /// Constructs a GUI control with these boundaries.
        /// </summary>
        /// <param name="x">The x position of the control.</param>
        /// <param name="y">The y position of the control.</param>
        /// <param name="width">The width position of the control.</param>
        /// <param name="height">The height position of the control.</param>
        public Control(int x, int y, int width, int height)
        {
            this.Bounds = new Rectangle(x, y, width, height);
            Initialize();
        }
        /// <summary>
        /// Constructs a GUI control with these boundaries and attaches it to a Frame.
        /// </summary>
        /// <param name="x">The x position of the control.</param>
        /// <param name="y">The y position of the control.</param>
        /// <param name="width">The width position of the control.</param>
        /// <param name="height">The height position of the control.</param>
        /// <param name="parentFrame">The frame in which to attach this control.</param>
        public Control(int x, int y, int width, int height, Frame parentFrame)
        {
            this.Bounds = new Rectangle(x, y, width, height);
            this.Initialize();
            // As in the other frame constructor, the control is initialized before it is attached
            // to the frame.
            parentFrame.AddChildControl(this);
        }

        /// <summary>
        /// Initializes this GUI control with base properties for this class.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Processes mouse input.  Optional.
        /// </summary>
        /// <param name="mouseEvent">The category of the mouse's movement.</param>
        /// <param name="mouseButton">The buttons of the mouse that is active.</param>
        /// <returns>whether or not the game should reset some user's algorithm when this event is fired.</returns>
        public virtual bool ProcessMouse(MouseEvent mouseEvent, MouseButtons mouseButton)
        {
            // Hidden or disabled controls ignore every mouse event and keep their hover and press
            // state unchanged.
            if (!IsVisible || !IsEnabled)
            {
                return false;
            }

            if (mouseEvent != MouseEvent.NoEvent)
            {
                if (mouseEvent == MouseEvent.MouseMoved || mouseEvent == MouseEvent.MouseDragged)
                {
                    // Check to see if the user's mouse is over the control.
                    bool bWasMouseOver = IsMouseOver;
                    // The hit test uses FinalBounds, because the mouse position is in screen space
                    // and Bounds is relative to the parent frame.
                    this.bIsMouseOver = FinalBounds.Contains(SensorXNAMouse.MouseXPosition, SensorXNAMouse.MouseYPosition);
                    if (IsMouseOver && this.mParentFrame != null)
                    {
                        // Hovering also takes keyboard and gamepad focus, on every move while over
                        // the control and not only on entry.
                        this.mParentFrame.FocusControl(this);
                    }
                    if (!bWasMouseOver && this.bIsMouseOver)
                    {
                        Enter();
                        // True is returned only on the frame where hovering starts or ends; a move
                        // that stays inside or outside returns false.
                        return true;
                    }
                    else if (bWasMouseOver && !this.bIsMouseOver)
                    {
                        Exit();
                        return true;
                    }
                }
                else if (mouseEvent == MouseEvent.MouseButtonDown && mouseButton == MouseButtons.LeftButton)
                {
                    // Check to see if the mouse is over the control down, if it is, then we know the user is making a potential "click" on the control.
                    if (IsMouseOver)
                    {
                        // A press that starts off the control is never recorded, so dragging onto
                        // it and releasing does not click.
                        bIsLeftMouseDownAndOver = true;
                    }
                }
                else if (mouseEvent == MouseEvent.MouseReleased && mouseButton == MouseButtons.LeftButton)
                {
                    // Nothing sets this to true, so a release always falls through and returns
                    // false.
                    bool bStopProcessing = false;

                    // We know for a fact at this point that the user's mouse is UP at this point.
                    // If bIsLeftMouseDownAndOver is true, then we know, for sure, that the player was pressing the mouse button over this control.
                    // However, if IsMouseOver is false, the user exited the control during the time the mouse was down.
                    if (bIsLeftMouseDownAndOver && IsMouseOver)
                    {
                        // Call to fire the event.
                        Click();
                    }

                    // Reset values for another event click on the control.
                    bIsLeftMouseDownAndOver = false;

                    if (bStopProcessing)
                    {
                        return true;
                    }
                }
                else if (mouseEvent == MouseEvent.MouseScrolled && IsFocused)
                {
                    // Trigger the scroll event.
                    Scroll();
                }
            }
            return false;
        }

        /// <summary>
        /// Called when the user clicks on this control.  React to it appropriately.  Fires the ControlEvent event publicly.
        /// </summary>
        public virtual void Click()
        {
            if (ControlEvent != null && IsEnabled)
            {
                ControlEvent(this, ControlEvents.Click);
            }
        }
        /// <summary>
        /// Called when the user scrolls on this control.  React to it appropriately.  Fires the ControlEvent event publicly.
        /// </summary>
        public virtual void Scroll()
        {
            if (ControlEvent != null && IsEnabled)
            {
                ControlEvent(this, ControlEvents.Scroll);
            }
        }
        /// <summary>
        /// Called when the user is cursoring over this control.  Fires the ControlEvent event publicly.
        /// </summary>
        public virtual void Enter()
        {
            if (ControlEvent != null && IsEnabled)
            {
                ControlEvent(this, ControlEvents.Enter);
            }
        }
        /// <summary>
        /// Called when the user cursors off of this control.  Fires the ControlEvent event publicly.
        /// </summary>
        public virtual void Exit()
        {
            if (ControlEvent != null && IsEnabled)
            {
                ControlEvent(this, ControlEvents.Exit);
            }
        }

        /// <summary>
        /// An inlined method used to enclose assigning opacity to a color.
        /// </summary>
        /// <param name="baseColor">The base color to attach to the opacity.</param>
        /// <returns>A new color according to the base color and opacity.</returns>
        protected Color ApplyOpacityToColor(Color baseColor)
        {
            // Full opacity returns the color unchanged and skips the byte conversion.
            if (Opacity == 1.0f)
            {
                return baseColor;
            }
            else
            {
                // The cast truncates. Example: alpha 255 at opacity 0.5 gives 127.
                return new Color(baseColor.R, baseColor.G, baseColor.B, (byte)(baseColor.A * Opacity));
            }
        }

        /// <summary>
        /// Makes this control visible to the user.
        /// </summary>
        public virtual void Show()
        {
            IsVisible = true;
        }
        /// <summary>
        /// Makes this control invisible to the user.
        /// </summary>
        public virtual void Hide()
        {
            IsVisible = false;
        }

        /// <summary>
        /// Draw this GUI control in the game.
        /// </summary>
        public virtual void Draw()
        {
            if (!IsVisible)
            {
                return;
            }

            // A null BackTexture falls back to the shared DefaultTexture, tinted with BackColor;
            // DefaultTexture has to be assigned before any such control is drawn.
            if (BackTexture == null)
            {
                // Draw a default texture.
                GameCore.mSpriteBatch.Draw(Control.DefaultTexture, FinalBounds, ApplyOpacityToColor(BackColor));
            }
            else
            {
                // Draw back texture.
                GameCore.mSpriteBatch.Draw(BackTexture, FinalBounds, ApplyOpacityToColor(BackColor));
            }
        }
        /// <summary>
        /// Invoked after Draw() in order to (possibly) draw in regard to deferred settings.  Some controls aren't necessary drawn in the order they are in the Frame's children in the Draw().
        /// </summary>
        public virtual void DrawDeferred()
        { }

        /// <summary>
        /// Update the features of this control in the game.
        /// </summary>
        /// <param name="gameTime">The game's time.</param>
        public virtual void Update(GameTime gameTime)
        {
            if (ControlAnimator != null)
            {
                // The animator runs even when the control is hidden or disabled.
                ControlAnimator.Animate(gameTime);
            }
        }

        /// <summary>
        /// Updates input for this control.
        /// </summary>
        /// <returns>whether or not any input was set.</returns>
        public virtual bool UpdateInput()
        {
            return false;
        }

        #endregion

        #endregion
    }
}
