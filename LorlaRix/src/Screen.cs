using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using LorlaRix.Graphics;
#if DIRECTINPUT
using SlimDX;
using SlimDX.DirectInput;
#else
using Microsoft.Xna.Framework.Input;
#endif

namespace LorlaRix
{
    public abstract class Screen
    {
        /// <summary>
        /// The overlaid screen.
        /// </summary>
        protected Screen mOverlay = null;
        /// <summary>
        /// Spritebatch used by all drawable game components.
        /// </summary>
        protected SpriteBatch mSpriteBatch = null; //reference to graphics spritebatch thats used for drawing here and in all gamecomponents
        /// <summary>
        /// Reference to Game class.
        /// </summary>
        protected Game mGame; //reference to game
        /// <summary>
        /// The parent screen.
        /// </summary>
        protected Screen mParentScreen;
        /// <summary>
        /// Determines if the screen is rendered to a texture even when fully opened.
        /// </summary>
        public bool bRenderToTexture = false;
        /// <summary>
        /// Rectangle bounds of the screen.
        /// </summary>
        protected Rectangle mBounds;
        /// <summary>
        /// The screens blend mode.
        /// </summary>
        protected SpriteBlendMode mScreenBlendMode = SpriteBlendMode.None;

        protected ScreenState mScreenState;
        protected float mTransitionTime = 0.25f;
        protected float mPercentOpened = 1f;
        protected float mElapsedTransitionTime = 0f;

        protected RenderTarget2D mDrawBuffer;
        protected RenderTarget2D mLastRenderTarget;
        protected Texture2D mRenderedTexture;

        public Game GameInstance
        {
            get { return mGame; }
        }

        public SpriteBatch SpriteBatch
        {
            get { return mSpriteBatch; }
        }

        public int NumParents
        {
            get
            {
                int count = 0;
                Screen parent = this.mParentScreen;
                while (parent != null)
                {
                    parent = parent.mParentScreen;
                    ++count;
                }
                return count;
            }
        }
        public Rectangle Bounds
        {
            get { return mBounds; }
        }
        public Screen ParentScreen
        {
            get { return mParentScreen; }
            set { mParentScreen = value; }
        }
        public Screen Overlay
        {
            get { return this.mOverlay; }
            set { this.mOverlay = value; }
        }
        public ScreenState ScreenState
        {
            get { return this.mScreenState; }
        }
        public GameStateSwitch mNextState = GameStateSwitch.None;
        /// <summary>
        /// Constructor.
        /// </summary>
        public Screen(int x, int y, int width, int height, Game game, Screen parentScreen)
        {
            this.mGame = game;
            
            this.mBounds = new Rectangle(x, y, width, height);
            if (parentScreen != null)
            {
                this.mParentScreen = parentScreen;
                this.mParentScreen.mOverlay = this;
            }
        }

        public virtual void LoadContent()
        {
            this.mSpriteBatch = GameCore.mSpriteBatch;
            this.CreateDrawBuffer();
            if (mOverlay != null)
                mOverlay.LoadContent();
        }
        public virtual void UnloadContent()
        {
            if (this.mDrawBuffer != null)
                this.mDrawBuffer.Dispose();
            this.mDrawBuffer = null;
            if (mOverlay != null)
                mOverlay.UnloadContent();
        }
        public virtual void CreateDrawBuffer()
        {
            PresentationParameters pp = GameCore.mGraphics.GraphicsDevice.PresentationParameters;
            mDrawBuffer = new RenderTarget2D(GameCore.mGraphics.GraphicsDevice,
                                    this.mBounds.Width, this.mBounds.Height, 1, SurfaceFormat.Color, pp.MultiSampleType, pp.MultiSampleQuality, RenderTargetUsage.PreserveContents);
        }
        public virtual void Shutdown()
        {
            if (mParentScreen != null)
            {
                mParentScreen.mOverlay = null;
                mParentScreen = null;
            }
            if (mOverlay != null)
                mOverlay.Shutdown();
            this.Deactive();
        }
        public virtual void OnCreateDevice() { }
        public virtual void Activate() { }
        public virtual void Deactive() { }
        /// <summary>
        /// Called when the screen state is updated.
        /// </summary>
        /// <param name="gameTime"></param>
        public virtual GameStateSwitch Update(GameTime gameTime)
        {
            GameStateSwitch returnState = GameStateSwitch.None;
            if (this.mScreenState == ScreenState.Closing)
                returnState = UpdateClosing(gameTime);
            else
                if (this.mScreenState == ScreenState.Opening)
                    returnState = UpdateOpening(gameTime);
            if (mOverlay != null)
            {
                GameStateSwitch overlayState = mOverlay.Update(gameTime);
                if (returnState == GameStateSwitch.None)
                    returnState = overlayState;
            }
            return returnState;
        }
        public void BeginRender()
        {
            if (!bRenderToTexture && this.mScreenState == ScreenState.Opened)
                return;
            RenderTargetManager.PushRenderTarget(this.mDrawBuffer);
        }
        public virtual void Render()
        {
            if (this.mOverlay != null)
            {
                this.mOverlay.BeginRender();
                this.mOverlay.Render();
                this.mOverlay.EndRender();
            }
        }
        public void EndRender()
        {
            if (!bRenderToTexture && this.mScreenState == ScreenState.Opened)
                return;
            this.mRenderedTexture = RenderTargetManager.PopRenderTarget();
            this.RenderScreenTexture();
        }
        public virtual void RenderScreenTexture()
        {
            if (this.mScreenState == ScreenState.Opened)
            {
                this.mSpriteBatch.Begin(this.mScreenBlendMode, SpriteSortMode.Deferred, SaveStateMode.None);
                this.mSpriteBatch.Draw(mRenderedTexture,
                    this.mBounds,
                    Color.White);
                this.mSpriteBatch.End();
            }
            else if ((mScreenState == ScreenState.Closing) || (mScreenState == ScreenState.Opening))
            {
                float zoomFactor = 0.05f;
                int dx = (int)((1f - mPercentOpened) * (zoomFactor * mBounds.Width));
                int dy = (int)((1f - mPercentOpened) * (zoomFactor * mBounds.Height));
                Rectangle rect = Rectangle.Empty;
                rect.X = mBounds.X - dx;
                rect.Y = mBounds.Y - dy;
                rect.Width = mBounds.Width + dx * 2;
                rect.Height = mBounds.Height + dy * 2;
                byte alpha = (byte)(255 * mPercentOpened);
                this.mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
                this.mSpriteBatch.Draw(mRenderedTexture,
                    rect,
                    new Color(255, 255, 255, alpha));
                this.mSpriteBatch.End();
            }
        }
        public virtual bool ProcessKeyboard(LorlaRix.Sensor.KeyboardEvent keyboardEvent, Keys key)
        {
            if (mOverlay != null)
            {
                mOverlay.ProcessKeyboard(keyboardEvent, key);
                return true;
            }
            if (this.mScreenState != ScreenState.Opened)
                return true;
            return false;
        }
        public virtual bool ProcessMouse(LorlaRix.Sensor.MouseEvent mouseEvent, LorlaRix.Sensor.MouseButtons mouseButton)
        {
            if (mOverlay != null)
            {
                mOverlay.ProcessMouse(mouseEvent, mouseButton);
                return true;
            }
            if (this.mScreenState != ScreenState.Opened)
                return true;
            return false;
        }

        public void Open()
        {
            this.mScreenState = ScreenState.Opening;
            this.mElapsedTransitionTime = 0f;
            this.mPercentOpened = 0f;
        }
        public void OpenInstantly()
        {
            this.mScreenState = ScreenState.Opened;
            this.mPercentOpened = 1f;
        }

        public void Close()
        {
            this.mScreenState = ScreenState.Closing;
            this.mElapsedTransitionTime = 0f;
            this.mPercentOpened = 1f;
        }
        public void CloseInstantly()
        {
            this.mScreenState = ScreenState.Closed;
            this.mPercentOpened = 0f;
        }

        public GameStateSwitch UpdateOpening(GameTime gameTime)
        {
            this.mElapsedTransitionTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (this.mElapsedTransitionTime >= this.mTransitionTime)
            {
                this.mPercentOpened = 1f;
                this.mScreenState = ScreenState.Opened;
                return mNextState;
            }
            this.mPercentOpened = this.mElapsedTransitionTime / this.mTransitionTime;
            return GameStateSwitch.None;
        }
        public GameStateSwitch UpdateClosing(GameTime gameTime)
        {
            this.mElapsedTransitionTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (this.mElapsedTransitionTime >= this.mTransitionTime)
            {
                this.mPercentOpened = 0f;
                this.mScreenState = ScreenState.Closed;
                return mNextState;
            }
            this.mPercentOpened = 1f - this.mElapsedTransitionTime / this.mTransitionTime;
            return GameStateSwitch.None;
        }
    }
}
