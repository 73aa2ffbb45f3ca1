/*
 * Draws a horizontal fill bar over a background texture, for values such as health. On Update,
 * TrackingBar clamps Current into Min..Max and derives the destination rectangle, the source
 * rectangle and the fill ratio. Draw then uses these to choose a color by threshold and to draw
 * both textures. LoadTextures must run before Update, which reads FillTexture, and Update before
 * Draw, which uses the rectangles. DamageTrackingBar copies a Damageable's health into the bar on
 * each Update and places the bar at the owner's screen position plus an offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;
using GameGlobals;

namespace SwarmClasses
{
    /*
     * This is a general purpose HP style tracking bar:
     */

    public class TrackingBar
    {

        #region Public Member Variables
        /// <summary>
        /// The top-left corner in screen pixels. mSize holds the width and height in pixels.
        /// </summary>
        public Point mPosition;
        public Point mSize;

        public float mRotation;
        public Vector2 mPivot;

        public float Min;
        public float Max;
        /// <summary>
        /// Update clamps Current into Min..Max. The fill ratio is Current divided by Max, so Min
        /// only acts as the lower clamp.
        /// </summary>
        public float Current;

        public Texture2D BackgroundTexture;
        public Texture2D FillTexture;
        #endregion

        #region Protected Member Variables

        protected Rectangle Region;
        protected Rectangle FillRegion;
        protected Rectangle SourceRegion;

        protected float mPercentage;
        /// <summary>
        /// The ratio computed by the last Update. It is 0 before any Update.
        /// </summary>
        public float Percantage { get { return mPercentage; } }
        /// <summary>
        /// Scales the alpha of both textures in Draw. A value of 1 draws them unchanged.
        /// </summary>
        public float Opacity = 1.0f;

        /// <summary>
        /// Draw chooses among these by ratio: critical below 0.25, warning below 0.5, healthy
        /// otherwise.
        /// </summary>
        public Color mHealthyColor = new Color(0, 255, 0);
        public Color mWarningColor = new Color(255, 255, 0);
        public Color mCriticalColor = new Color(255, 0, 0);

        #endregion

        #region Constructors / Initialization
        public TrackingBar(Point Position, Point Size)
        {
            mPosition = Position;
            mSize = Size;

            mPivot = new Vector2(0.0f, 0.0f);
            mRotation = 0.0f;

            Region = new Rectangle(0, 0, 0, 0);
            FillRegion = new Rectangle(0, 0, 0, 0);
        }

        public virtual void LoadTextures()
        {
            BackgroundTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\BarBase");
            FillTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\BarFill");
            mPivot = new Vector2(BackgroundTexture.Width / 2, BackgroundTexture.Height / 2);
        }
        #endregion

        #region Update
        public virtual void Update(GameTime gameTime)
        {
            // Clamping first keeps both widths computed below within the full bar and the full
            // texture.
            if (Current < Min)
                Current = Min;
            if (Current > Max)
                Current = Max;

            Region.X = mPosition.X;
            Region.Y = mPosition.Y;
            Region.Width = mSize.X;
            Region.Height = mSize.Y;

            FillRegion.Y = Region.Y;
            FillRegion.Height = Region.Height;
            // Scales the bar width by Current/Max and truncates. For example, width 100 with
            // Current 37 and Max 50 gives 74 pixels.
            FillRegion.Width = (int)((float)(Region.Width) * (Current / Max));
            FillRegion.X = Region.X;

            SourceRegion.X = 0;
            SourceRegion.Y = 0;
            SourceRegion.Height = FillTexture.Height;
            // The source width crops the fill texture by the same ratio, so the texture is cut
            // rather than squashed. A 64-pixel texture at 0.74 shows its left 47 pixels.
            SourceRegion.Width = (int)((float)FillTexture.Width * (Current / Max));

            mPercentage = Current / Max;

        }
        #endregion

        #region Draw
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            Color fillColor = Color.White;
            // Example: a ratio of 0.3 gives the warning color, exactly 0.25 is still warning, and
            // exactly 0.5 is healthy.
            if (Percantage < 0.25f)
            {
                fillColor = mCriticalColor;
            }
            else if (Percantage < 0.5f)
            {
                fillColor = mWarningColor;
            }
            else
            {
                fillColor = mHealthyColor;
            }
            // add fade animation opacity
            Color baseColor = Color.White;
            // New colors are built only when the bar is faded. Alpha is multiplied and truncated
            // to a byte, so 255 at 0.5 becomes 127.
            if (Opacity != 1.0f)
            {
                fillColor = new Color(fillColor.R, fillColor.G, fillColor.B, (byte)((float)fillColor.A * this.Opacity));
                baseColor = new Color(baseColor.R, baseColor.G, baseColor.B, (byte)((float)baseColor.A * this.Opacity));
            }

            // The layer depths of 0 for the fill and 1 for the background only order the two if
            // the SpriteBatch was begun with a depth-sorting mode. Otherwise the call order
            // decides which is drawn over which.
            spriteBatch.Draw(FillTexture, FillRegion, SourceRegion, fillColor, mRotation, Vector2.Zero, SpriteEffects.None, 0f);
            spriteBatch.Draw(BackgroundTexture, Region, null, baseColor, mRotation, Vector2.Zero, SpriteEffects.None, 1f);
        }
        #endregion

    }

    public class DamageTrackingBar : TrackingBar
    {
        public Damageable Owner;

        public Point mPositionOffset = new Point(0, 0);

        /// <summary>
        /// The position starts at zero because Update recomputes it from the owner each time. Min
        /// is fixed at 0, while Max follows the owner's max health.
        /// </summary>
        public DamageTrackingBar(Damageable Parent, Point Size)
            : base(new Point(0, 0), Size)
        {
            this.Owner = Parent;
            
            Min = 0;
        }

        public override void Update(GameTime gameTime)
        {
            // updat the tracking bar with our parent's health values
            Max = Owner.mMaxHealth;
            // Both values are re-read on every Update, so changes to health and to max health show
            // at once.
            Current = Owner.Health;

            // draw the bar in screen space and make sure the position moves with the parent
            Vector2 ScreenPosition = GameCore.mCamera.WorldToScreenLocation(Owner.mPosition);

            // The screen position is truncated to whole pixels and then shifted by
            // mPositionOffset. For example, screen (200.7, 90.2) with offset (-25, -10) gives
            // (175, 80).
            mPosition.X = (int)ScreenPosition.X;
            mPosition.Y = (int)ScreenPosition.Y;

            // you set the offset to get it in the proper place
            mPosition.X += mPositionOffset.X;
            mPosition.Y += mPositionOffset.Y;

            // The base Update runs last, so it clamps and builds the rectangles from the values
            // just copied.
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {

            base.Draw(spriteBatch);
        }

    }
}
