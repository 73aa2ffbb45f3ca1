using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LorlaRix.Sensor;

namespace LorlaRix.GUI
{
    /// <summary>
    /// A button is a <see cref="Label"/>, but can be focused and thus has different rendering properties, including ForeColor, BackColor, and BackTexture when it's been focused and the left mouse button has been pressed down within their bounds.
    /// </summary>
    public class Button : Label
    {
        #region Private Fields
        
        /// <summary>
        /// A color to replace the BackColor during rendering when the mouse is over the button and focused.
        /// </summary>
        private Color? mMouseOverBackColor = null;

        /// <summary>
        /// A color to replace the ForeColor during rendering when the mouse is over the button and focused.
        /// </summary>
        private Color? mMouseOverForeColor = null;

        /// <summary>
        /// A color to replace the BackColor during rendering when the left mouse button is down within the button bounds.
        /// </summary>
        private Color? mMouseDownBackColor = null;

        /// <summary>
        /// A color to replace the ForeColor during rendering when the left mouse button is down within the button bounds.
        /// </summary>
        private Color? mMouseDownForeColor = null;

        /// <summary>
        /// A texture to replace the BackTexture during rendering when the mouse is over the button and focused.
        /// </summary>
        private Texture2D mMouseOverBackTexture = null;

        /// <summary>
        /// A texture to replace the BackTexture during rendering when the left mouse button is down within the button bounds.
        /// </summary>
        private Texture2D mMouseDownBackTexture = null;

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// Gets or sets a color to replace the BackColor during rendering when the mouse is over the button and focused.
        /// </summary>
        /// <remarks>Setting the property to null will have it use the value of the standard BackColor.</remarks>
        /// <value>A color to replace the BackColor during rendering when the mouse is over the button and focused.</value>
        public Color? MouseOverBackColor
        {
            get { return mMouseOverBackColor; }
            set { mMouseOverBackColor = value; }
        }

        /// <summary>
        /// Gets or sets a color to replace the ForeColor during rendering when the mouse is over the button and focused.
        /// </summary>
        /// <remarks>Setting the property to null will have it use the value of the standard ForeColor.</remarks>
        /// <value>A color to replace the ForeColor during rendering when the mouse is over the button and focused.</value>
        public Color? MouseOverForeColor
        {
            get { return mMouseOverForeColor; }
            set { mMouseOverForeColor = value; }
        }

        /// <summary>
        /// Gets or sets a color to replace the BackColor during rendering when the left mouse button is down within the button bounds.
        /// </summary>
        /// <remarks>Setting the property to null will have it use the value of the standard BackColor.</remarks>
        /// <value>A color to replace the BackColor during rendering when the left mouse button is down within the button bounds.</value>
        public Color? MouseDownBackColor
        {
            get { return mMouseDownBackColor; }
            set { mMouseDownBackColor = value; }
        }

        /// <summary>
        /// Gets or sets a color to replace the ForeColor during rendering when the left mouse button is down within the button bounds.
        /// </summary>
        /// <remarks>Setting the property to null will have it use the value of the standard ForeColor.</remarks>
        /// <value>A color to replace the ForeColor during rendering when the left mouse button is down within the button bounds.</value>
        public Color? MouseDownForeColor
        {
            get { return mMouseDownForeColor; }
            set { mMouseDownForeColor = value; }
        }

        /// <summary>
        /// Gets or sets a texture to replace the BackTexture during rendering when the mouse is over the button and focused.
        /// </summary>
        /// <remarks>Setting the property to null will have it use the value of the standard BackTexture.</remarks>
        /// <value>A texture to replace the BackTexture during rendering when the mouse is over the button and focused.</value>
        public Texture2D MouseOverBackTexture
        {
            get { return mMouseOverBackTexture; }
            set { mMouseOverBackTexture = value; }
        }

        /// <summary>
        /// Gets or sets a texture to replace the BackTexture during rendering when the left mouse button is down within the button bounds.
        /// </summary>
        /// <remarks>Setting the property to null will have it use the value of the standard BackTexture.</remarks>
        /// <value>A texture to replace the BackTexture during rendering when the left mouse button is down within the button bounds.</value>
        public Texture2D MouseDownBackTexture
        {
            get { return mMouseDownBackTexture; }
            set { mMouseDownBackTexture = value; }
        }

        #endregion

        #region Constructor Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="Button" /> class.
        /// </summary>
        /// <param name="bounds">The bounds of the control.</param>
        public Button(Rectangle bounds)
            : base(bounds)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Button" /> class.
        /// </summary>
        /// <param name="x">The x-coordinate of the control.</param>
        /// <param name="y">The y-coordinate of the control.</param>
        /// <param name="width">The width of the control.</param>
        /// <param name="height">The height of the control.</param>
        public Button(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Button" /> class.
        /// </summary>
        /// <param name="bounds">The bounds of the control.</param>
        /// <param name="parentFrame">The parent frame or patron of the control.</param>
        public Button(Rectangle bounds, Frame parentFrame)
            : base(bounds, parentFrame)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Button" /> class.
        /// </summary>
        /// <param name="x">The x-coordinate of the control.</param>
        /// <param name="y">The y-coordinate of the control.</param>
        /// <param name="width">The width of the control.</param>
        /// <param name="height">The height of the control.</param>
        /// <param name="parentFrame">The parent frame or patron of the control.</param>
        public Button(int x, int y, int width, int height, Frame parentFrame)
            : base(x, y, width, height, parentFrame)
        {
        }

        #endregion Constructor

        #region Other Methods

        /// <summary>
        /// Called by all constructors to finish the initialization of the control.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            IsFocusable = true;
        }

        /// <summary>
        /// Draws the button.
        /// </summary>
        public override void Draw()
        {
            if (!IsVisible)
                return;

            // The pressed look takes priority over the focused hover look; when neither applies,
            // the plain styling is used.
            if (bIsLeftMouseDownAndOver)
            {
                // Store the current colors so we can change them back after the call so we don't shoot ourselves in the foot
                Color oldStoredForeColor = ForeColor;
                // The base styling is saved so the temporary overrides last only for this one
                // base.Draw call; without restoring it, the pressed colors would stick after
                // release.
                Color oldStoredBackColor = BackColor;
                Texture2D oldStoredBackTexture = BackTexture;

                // If the Back Color During Mouse Down is set, set it before we draw
                if (MouseDownForeColor != null)
                    ForeColor = (Color)MouseDownForeColor;
                // Each override is optional. A null value leaves the normal BackColor, so
                // overrides can be mixed with the base styling piece by piece.
                if (MouseDownBackColor != null)
                    BackColor = (Color)MouseDownBackColor;
                if (MouseDownBackTexture != null)
                    BackTexture = MouseDownBackTexture;
                // Visibility was already checked above. Unlike TrackBar, the base draw is skipped
                // entirely when the button is hidden.
                base.Draw();

                // Swap Back the Colors
                ForeColor = oldStoredForeColor;
                BackColor = oldStoredBackColor;
                BackTexture = oldStoredBackTexture;
            }
            else if (IsFocused)
            {
                // Store the current colors so we can change them back after the call so we don't shoot ourselves in the foot
                Color oldStoredForeColor = ForeColor;
                // The same save and restore pattern is used for the focused state. Focus stands in
                // for hover here, so keyboard or gamepad focus also shows the MouseOver styling.
                Color oldStoredBackColor = BackColor;
                Texture2D oldStoredBackTexture = BackTexture;

                // If the Back Color During Mouse Over is set, set it before we draw
                if (MouseOverForeColor != null)
                    ForeColor = (Color)MouseOverForeColor;
                if (MouseOverBackColor != null)
                    BackColor = (Color)MouseOverBackColor;
                if (MouseOverBackTexture != null)
                    BackTexture = MouseOverBackTexture;
                // Any property setters on Label run twice per frame here, once to apply the
                // overrides and once to restore them.
                base.Draw();

                // Swap Back the Colors
                ForeColor = oldStoredForeColor;
                BackColor = oldStoredBackColor;
                BackTexture = oldStoredBackTexture;
            }
            else
                // Draw normally
                base.Draw();
        }

        #endregion Other Methods
    }
}
