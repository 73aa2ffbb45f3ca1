/*
 * An eight-slot ring menu drawn around a fixed screen point or around a parent object's projected
 * position. Open and Close start an animation that Update advances, moving mRadiusPercentage
 * between 0 and 1 at six units per second, which spreads every slot out from the centre and fades
 * its alpha with it. While fully open, Update turns the left thumbstick's angle into a slot index
 * and raises ButtonPressedEvent when A is pressed on a visible slot. Draw paints each slot, then
 * the selected slot's text panel at the menu centre.
 */
using System;
using LorlaRix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LorlaRix.Graphics;
using LorlaRix.Sensor;
using GameGlobals;

namespace SwarmClasses
{
    public class RadialMenu
    {
        /// <summary>
        /// Distance from the menu centre to the inner edge of the slots; CalculateRadii derives the
        /// slot and outer radii from it.
        /// </summary>
        private float mInnerRadius;
        private float mOuterRadius;
        private float mMenuElementRadius;

        private GameObject mParentObject;
        /// <summary>
        /// 0 when closed and 1 when open; it scales how far slots sit from the centre and their
        /// alpha.
        /// </summary>
        private float mRadiusPercentage;

        /// <summary>
        /// Together with bIsClosed these form one state. Every transition sets exactly one of the
        /// four true and the rest false, starting from closed.
        /// </summary>
        private bool bIsOpened;
        private bool bIsOpening;
        private bool bIsClosing;

        /// <summary>
        /// Eight slots 45 degrees apart; GetIndexFromAngle and Draw also assume eight.
        /// </summary>
        private RadialMenuElement[] mMenuElements = new RadialMenuElement[8];

        private Vector2 mPosition = Vector2.Zero;
        private Vector3 mPositionOffset = Vector3.Zero;

        public float InnerRadius {
            get { return mInnerRadius; }
            // Setting the radius moves the slots at once, using the current open percentage.
            set { mInnerRadius = value; CalculateRadii(); }
        }

        public GameObject ParentObject {
            get { return mParentObject; }
            set { mParentObject = value; }
        }

        public float OuterRadius {
            get { return mOuterRadius; }
        }

        public float MenuElementRadius {
            get { return mMenuElementRadius; }
        }

        public Vector2 Position {
            get {
                // Recomputed on each read from the parent's world position plus the offset, so the
                // menu follows its parent. Without a parent it returns the stored position.
                if (mParentObject != null)
                    mPosition = GameCore.mCamera.WorldToScreenLocation(mParentObject.mPosition + mPositionOffset, false);

                return mPosition;
            }
        }

        public Vector3 PositionOffset {
            get { return mPositionOffset; }
            set {
                mPositionOffset = value;
            }
        }

        public int SelectedIndex {
            get { return mSelectedIndex; }
        }

        public SpriteFont mTitleFont;
        public SpriteFont mDescFont;

        public bool IsOpened { get { return bIsOpened; } }
        public bool IsOpening { get { return bIsOpening; } }
        public bool IsClosed { get { return bIsClosed; } }
        public bool IsClosing { get { return bIsClosing; } }

        public SpriteFont TitleFont { get { return mTitleFont; } }
        public SpriteFont DescFont { get { return mDescFont; } }

        public RadialMenuElement[] MenuElements { get { return mMenuElements; } }

        /// <summary>
        /// -1 means nothing is selected. A choice survives the stick returning to centre, and
        /// survives Close, since only a stick push while open changes it.
        /// </summary>
        private int mSelectedIndex = -1;

        private Color mColor = Color.White;
        private Color mSelectedColor = Color.Green;

        private float mSelectedAngle;

        /// <summary>
        /// Receives the slot index and the stick angle that chose it.
        /// </summary>
        public event RadialMenuEventHandler ButtonPressedEvent;

        private bool bIsClosed = true;

        public RadialMenu(GameObject parentObject, float innerRadius)
        {
            mParentObject = parentObject;
            mInnerRadius = innerRadius;

            // Reading Position stores the parent's screen location in mPosition, so the camera
            // must exist when this constructor runs.
            mPosition.X = Position.X;
            mPosition.Y = Position.Y;

            mRadiusPercentage = 0f;

            for (int i = 0; i < mMenuElements.Length; i++ )
            {
                mMenuElements[i] = new RadialMenuElement(this);
            }

            CalculateRadii();
        }

        public RadialMenu(float xPos, float yPos, float innerRadius)
        {
            mPosition.X = xPos;
            mPosition.Y = yPos;

            mInnerRadius = innerRadius;
            mRadiusPercentage = 0f;

            for (int i = 0; i < mMenuElements.Length; i++)
            {
                mMenuElements[i] = new RadialMenuElement(this);
            }

            CalculateRadii();
        }

        protected void CalculateRadii()
        {
            // The slot radius is the inner radius divided by pi/2, and the outer edge adds one
            // slot diameter: inner 50 gives a slot radius of about 31.83 and an outer radius of
            // about 113.66.
            mMenuElementRadius = mInnerRadius / (float)(Math.PI / 2.0);
            mOuterRadius = mInnerRadius + mMenuElementRadius * 2;

            float angle = 0;
            for (int i = 0; i < mMenuElements.Length; i++)
            {
                mMenuElements[i].CalculateOffset(mMenuElementRadius, mRadiusPercentage, angle);
                angle += MathHelper.Pi / 4;
            }
        }

        public void LoadContent()
        {
            mTitleFont = GameCore.mContent.Load<SpriteFont>(@"Content\Fonts\HelpFont");
            mDescFont = GameCore.mContent.Load<SpriteFont>(@"Content\Fonts\HelpFont");

            for (int i = 0; i < mMenuElements.Length; i++)
            {
                mMenuElements[i].LoadContent();
            }
        }

        //  Given an angle, returns the index from [0, MenuElements.Length] of the pointed 
        //  to object.
        public static int GetIndexFromAngle(float angle)
        {
            // Each slot covers 22.5 degrees either side of its centre. For example, pi/2 (about
            // 1.571) passes the thresholds 0.393 and 1.178 and stops at 1.963, giving slot 2.
            // Angles past 15pi/8 fall through to slot 0, closing the circle.
            angle = UtilityFunctions.NormalizeAngle(angle);
            float perAngle = MathHelper.Pi / 4;

            float sampleAngle = perAngle / 2;
            for (int i = 0; i < 8; i++)
            {
                if (angle <= sampleAngle) return i;
                sampleAngle += perAngle;
            }

            return 0;
        }

        // opening
        public void Open()
        {
            // Ignored when already open. Called while closing, it reverses the animation from the
            // current percentage.
            if (!bIsOpened)
            {
                bIsClosed = false;
                bIsClosing = false;
                bIsOpening = true;
            }
        }

        public void OpenInstantly()
        {
            if (!bIsOpened)
            {
                bIsClosed = false;
                bIsClosing = false;
                bIsOpening = false;
                bIsOpened = true;

                mRadiusPercentage = 1;

                // Slots take full alpha, which a closing fade may have lowered, and their open
                // offsets at once.
                for (int i = 0; i < mMenuElements.Length; i++)
                {
                    mMenuElements[i].SetColorsAlpha(mRadiusPercentage);
                }

                CalculateRadii();
            }
        }

        private void ProcessOpening(GameTime gameTime)
        {
            // At six units per second the menu opens fully in about a sixth of a second; at 60
            // frames per second each step adds 0.1, so it takes ten frames.
            mRadiusPercentage += (float)gameTime.ElapsedGameTime.TotalSeconds * 6f;
            if (mRadiusPercentage >= 1)
            {
                mRadiusPercentage = 1;
                bIsOpening = false;
                bIsOpened = true;
            }

            for (int i = 0; i < mMenuElements.Length; i++)
            {
                mMenuElements[i].SetColorsAlpha(mRadiusPercentage);
            }

            CalculateRadii();
        }

        // closing
        public void Close()
        {
            // Ignored when already closed. Called while opening, it reverses from the current
            // percentage.
            if (!bIsClosed)
            {
                bIsOpened = false;
                bIsOpening = false;
                bIsClosing = true;
            }
        }

        public void CloseInstantly()
        {
            if (!bIsClosed)
            {
                bIsClosed = true;
                bIsClosing = false;
                bIsOpening = false;
                bIsOpened = false;

                // Slot offsets and alpha are left as they were, but Draw skips a closed menu and
                // the next opening rebuilds both from 0.
                mRadiusPercentage = 0f;
            }
        }

        private void ProcessClosing(GameTime gameTime)
        {
            mRadiusPercentage -= (float)gameTime.ElapsedGameTime.TotalSeconds * 6f;
            if (mRadiusPercentage <= 0)
            {
                mRadiusPercentage = 0;
                bIsClosing = false;
                bIsClosed = true;
            }

            // These menu-level colours are not the ones the elements draw with, so the slots'
            // alpha is set as well, fading them out as they collapse.
            mColor = new Color(255, 255, 255, (byte)(255 * mRadiusPercentage));
            mSelectedColor = new Color(0, 255, 0, (byte)(255 * mRadiusPercentage));

            for (int i = 0; i < mMenuElements.Length; i++)
            {
                mMenuElements[i].SetColorsAlpha(mRadiusPercentage);
            }

            CalculateRadii();
        }

        public void Update(GameTime gameTime)
        {
            // Reads player one's pad unless the parent object is player two.
            PlayerIndex playerIndex = Globals.mPlayer.mPlayerIndex;
            if (Globals.mPlayer2 != null && Globals.mPlayer2 == mParentObject)
                playerIndex = Globals.mPlayer2.mPlayerIndex;

            // Outside the band -85..85 on X the offset pulls the menu back to the band's edge,
            // e.g. a parent at X = 100 gets offset -15. A menu without a parent keeps offset 0.
            if (mParentObject != null && mParentObject.mPosition.X < -85f)
                mPositionOffset.X = -(mParentObject.mPosition.X + 85f);
            else if (mParentObject != null && mParentObject.mPosition.X > 85f)
                mPositionOffset.X = -(mParentObject.mPosition.X - 85f);
            else
                mPositionOffset.X = 0f;

            // Selection only moves while fully open and with the stick pushed past 0.6 of its
            // range. Pointing at a hidden slot clears the selection.
            if (SensorXNAGamePad.GetCurrentGamePadState(playerIndex).ThumbSticks.Left.Length() > .6f && IsOpened)
            {
                mSelectedAngle = SensorXNAGamePad.GetAngleOfLeftThumbStick(playerIndex);
                mSelectedIndex = GetIndexFromAngle(mSelectedAngle);

                if (!mMenuElements[mSelectedIndex].bIsVisible)
                    mSelectedIndex = -1;
            }

            // Fires on an A press for a visible selected slot while the menu is open; the null
            // check covers a menu with no subscribers.
            if (mSelectedIndex != -1 && bIsOpened && SensorXNAGamePad.WasAJustPressed(playerIndex)
                && mMenuElements[mSelectedIndex].bIsVisible && ButtonPressedEvent != null)
                ButtonPressedEvent(mSelectedIndex, mSelectedAngle);

            // Animation runs after input, so the frame that finishes opening only enables
            // selection on the next frame.
            if (bIsOpening)
                ProcessOpening(gameTime);
            else if (bIsClosing)
                ProcessClosing(gameTime);
        }

        public void Draw()
        {
            if (bIsClosed) return;

            for (int i = 0; i < mMenuElements.Length; i++)
            {
                mMenuElements[i].Draw(mSelectedIndex == i);
            }
            // Text is drawn after all slots, so its panel sits on top.
            if (mSelectedIndex >= 0 && mSelectedIndex <= 7)
                mMenuElements[mSelectedIndex].DrawText();
        }

        /// <summary>
        /// One slot of the menu: a round sprite at the menu position plus its own offset. It has an
        /// optional selected texture, and a title and description shown when it is selected.
        /// </summary>
        public class RadialMenuElement
        {
            public Color mColor = Color.White;
            public Color mSelectedColor = Color.White;

            public string mTextureName = @"Content\Textures\circle";
            /// <summary>
            /// Null means a selected slot reuses mTexture, tinted with mSelectedColor.
            /// </summary>
            public string mSelectedTextureName = null;

            public string mTitle = "";
            public Color mTitleColor = Color.White;

            public string mBriefDescription = "";
            public Color mBriefDescriptionColor = Color.White;

            public bool bIsVisible = true;

            protected RadialMenu mParentMenu;
            protected float mRadius;

            protected Texture2D mTexture;
            protected Texture2D mSelectedTexture;
            protected Vector2 mOffset = Vector2.Zero;

            public Vector2 Position {
                get { return mParentMenu.Position + mOffset; }
            }

            public RadialMenuElement(RadialMenu parentMenu)
            {
                mParentMenu = parentMenu;
            }

            public void LoadContent()
            {
                // Texture names must be set before this runs; RadialMenu.LoadContent loads every
                // slot.
                mTexture = GameCore.mContent.Load<Texture2D>(mTextureName);

                if (mSelectedTextureName != null)
                    mSelectedTexture = GameCore.mContent.Load<Texture2D>(mSelectedTextureName);
            }

            // creates the intial offset vector the element.
            public void CalculateOffset(float menuElementRadius, float radiusPercentage, float angle)
            {
                mRadius = menuElementRadius;

                // The offset is (inner radius + slot radius) times the percentage along X, rotated
                // by the angle, then Y is flipped so angles grow counterclockwise on screen. At
                // pi/2, with inner radius 50, slot radius 31.83 and percentage 1, the slot sits
                // 81.83 pixels above centre.
                mOffset.X = (mParentMenu.InnerRadius + mRadius) * radiusPercentage;
                mOffset.Y = 0;

                mOffset = Vector2.Transform(mOffset, Matrix.CreateRotationZ(angle));
                mOffset.Y = -mOffset.Y;
            }

            public void SetColorsAlpha(float alpha)
            {
                // Keeps RGB and scales alpha from the 0..1 range to a byte: 0.5 gives 127.
                mColor = new Color(mColor.R, mColor.G, mColor.B, (byte)(255 * alpha));
                mSelectedColor = new Color(mSelectedColor.R, mSelectedColor.G, mSelectedColor.B, (byte)(255 * alpha));
            }

            public void Draw(bool isSelected)
            {
                if (!bIsVisible) return;

                Rectangle drawRect = Rectangle.Empty;

                // A square of side twice the slot radius, centred on Position. The int casts
                // truncate, so inner radius 50 gives 63-pixel sprites.
                drawRect.Width = (int)(mRadius * 2);
                drawRect.Height = (int)(mRadius * 2);

                drawRect.X = (int)Position.X - (int)mRadius;
                drawRect.Y = (int)Position.Y - (int)mRadius;

                // The selected look only shows once the menu is fully open.
                if (isSelected && mParentMenu.IsOpened)
                    GameCore.mSpriteBatch.Draw(mSelectedTexture != null ? mSelectedTexture : mTexture, drawRect, mSelectedColor);
                else
                    GameCore.mSpriteBatch.Draw(mTexture, drawRect, mColor);
            }

            public void DrawText()
            {
                // Both strings are measured at the scales they are drawn with, 0.55 and 0.45.
                Vector2 titleSize = mParentMenu.TitleFont.MeasureString(mTitle) * 0.55f;
                Vector2 descSize = mParentMenu.DescFont.MeasureString(mBriefDescription) * 0.45f;

                // The panel is as wide as the longer string and as tall as both together. It is
                // centred on the menu centre rather than on the slot, then widened by 4 pixels on
                // each side.
                Rectangle titleRect = new Rectangle((int)mParentMenu.Position.X, (int)mParentMenu.Position.Y,
                    (int)MathHelper.Max(titleSize.X, descSize.X), (int)(titleSize.Y) + (int)descSize.Y);
                titleRect.X -= titleRect.Width / 2;
                titleRect.Y -= titleRect.Height / 2;

                titleRect.Width += 8;
                titleRect.X -= 4;

                GameCore.mSpriteBatch.Draw(Globals.mWhiteTexture, titleRect, new Color(25, 25, 25, 200));

                // The title is centred horizontally at the panel's top, and the description is
                // centred just below it.
                GameCore.mSpriteBatch.DrawString(mParentMenu.TitleFont, mTitle,
                    new Vector2((int)(titleRect.Left + titleRect.Width / 2 - titleSize.X / 2f), titleRect.Top),
                    mTitleColor, 0f, Vector2.Zero, 0.55f, SpriteEffects.None, 1f);

                GameCore.mSpriteBatch.DrawString(mParentMenu.DescFont, mBriefDescription,
                    new Vector2((int)(titleRect.Left + titleRect.Width / 2 - descSize.X / 2f),
                    (int)(titleRect.Top + titleSize.Y)), mBriefDescriptionColor, 0f, Vector2.Zero,
                    0.45f, SpriteEffects.None, 1f);
            }
        }
    }
}
