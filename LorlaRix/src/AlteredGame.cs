/*
 * Runs the game loop around a shared GameCore: it wires the input sensors, counts frames per
 * second, switches between windowed and full screen on Alt+Enter, and can draw every frame at a
 * fixed resolution that is then scaled onto the real back buffer. Initialize hooks the device
 * settings event before base.Initialize creates the device, so the first device already gets the
 * depth settings chosen here. UseDrawScaling has to be set before LoadContent runs, because that
 * is when the fixed-size render target and depth buffer are created. BeginDraw then redirects
 * drawing into that target, and EndDraw copies it onto the screen with black bars.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using LorlaRix.Sensor;
using LorlaRix.Graphics;

namespace LorlaRix
{
    public class AlteredGame : Microsoft.Xna.Framework.Game
    {

        #region Attributes

        /// <summary>
        /// Starts true, so Alt+Enter works unless a caller turns it off.
        /// </summary>
        private bool bCanToggleFullScreen = true;
        private double mTimeThisSecond;         // Amount of time for this second
        private int mFramesThisSecond;          // Number of frames thus far this second
        private int mFramesPerSecond;           // Number of frames (calculated) last second
        private bool bJustToggledFullScreen;    // Did we just toggle full screen?

        // Draw Scaling
        private bool bUseDrawScaling;
        private RenderTarget2D mDrawBuffer;                 // Buffer we'll draw to to create a fixed resolution
        private DepthStencilBuffer mDrawDepthBuffer;        // Depth buffer for clearing the draw buffer
        /// <summary>
        /// Counts Update calls since the last toggle, which decides when bJustToggledFullScreen is
        /// cleared again.
        /// </summary>
        private int mFramesSinceFullScreenToggled;

        #endregion

        #region Properties

        public bool UseDrawScaling
        {
            get { return bUseDrawScaling; }
            set { bUseDrawScaling = value; }
        }

        public bool CanToggleFullScreen
        {
            get { return bCanToggleFullScreen; }
            set { bCanToggleFullScreen = value; }
        }

        public bool JustToggledFullScreen
        {
            get { return bJustToggledFullScreen; }
        }

        public int FPS
        {
            get { return mFramesPerSecond; }
        }

        #endregion

        #region Content Management

        protected override void Initialize()
        {
            // Hook up event handling for correct back buffer sizes based on full screen state
            GameCore.mGraphics.PreparingDeviceSettings += PreparingDeviceSettings;

            // The mouse sensor is given the preferred back buffer size as it stands before the
            // device is created.
            SensorXNAMouse.Init(GameCore.mGraphics.PreferredBackBufferWidth, GameCore.mGraphics.PreferredBackBufferHeight);
            SensorXNAKeyboard.Init();
            SensorXNAGamePad.Init();
            
            // base.Initialize goes last: it creates the device, which raises
            // PreparingDeviceSettings, and it also triggers LoadContent.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a buffer to target when drawing if needed
            if (bUseDrawScaling)
            {
                PresentationParameters pp = GameCore.mGraphics.GraphicsDevice.PresentationParameters;
                // The target has the fixed drawing size, one mip level and the back buffer's
                // multisampling. PreserveContents keeps what is drawn in it until EndDrawScaling
                // reads it back.
                mDrawBuffer = new RenderTarget2D(GameCore.mGraphics.GraphicsDevice,
                    GameCore.mFixedDrawingWidth, GameCore.mFixedDrawingHeight,
                    1, SurfaceFormat.Color, pp.MultiSampleType, pp.MultiSampleQuality,
                    RenderTargetUsage.PreserveContents);
                // The depth buffer has to match the render target's size and multisampling to be
                // usable with it, so it copies the back buffer's depth format and sample settings.
                mDrawDepthBuffer = new DepthStencilBuffer(GameCore.mGraphics.GraphicsDevice,
                    GameCore.mFixedDrawingWidth, GameCore.mFixedDrawingHeight,
                    pp.AutoDepthStencilFormat, pp.MultiSampleType, pp.MultiSampleQuality);
            }

            GameCore.LoadContent();

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            if (mDrawBuffer != null)
                mDrawBuffer.Dispose();
            if (mDrawDepthBuffer != null)
                mDrawDepthBuffer.Dispose();
            GameCore.UnloadContent();

            base.UnloadContent();
        }

        #endregion

        #region Event Handling

        protected virtual void PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            // With draw scaling on, the back buffer gets no automatic depth buffer; all depth
            // testing happens against mDrawDepthBuffer, which is bound in BeginDrawScaling.
            e.GraphicsDeviceInformation.PresentationParameters.EnableAutoDepthStencil = !bUseDrawScaling;
        }

        #endregion

        #region Loop FSM

        protected override void Update(GameTime gameTime)
        {
            GameCore.mGameTime = gameTime;

            // Update frames per second calcs
            if (mTimeThisSecond > 1.0)
            {
                // On the Update where more than a second has built up, the count is published and
                // reset, and that Update is not counted itself.
                mFramesPerSecond = mFramesThisSecond;
                mFramesThisSecond = 0;
                mTimeThisSecond = 0.0;
            }
            else
            {
                ++mFramesThisSecond;
                mTimeThisSecond += gameTime.ElapsedRealTime.TotalSeconds;
            }

            SensorXNAMouse.Update(GameCore.mGameTime);
            SensorXNAKeyboard.Update();
            SensorXNAGamePad.Update(GameCore.mGameTime);

            // Example: after a toggle the counter is 0, and the next three Updates raise it to 1,
            // 2 and 3. The fourth Update sees 3 > 2 and clears the flag. Outside that window the
            // counter just keeps growing.
            if (bJustToggledFullScreen && mFramesSinceFullScreenToggled > 2)
                bJustToggledFullScreen = false;
            else
                mFramesSinceFullScreenToggled++;

            // On the frame the toggle happens, base.Update is skipped, so game components do not
            // update while the device changes mode.
            if (CanToggleFullScreen && SensorXNAKeyboard.IsAltDown && SensorXNAKeyboard.WasKeyJustPressed(Keys.Enter))
            {
                ToggleFullScreen();
                bJustToggledFullScreen = true;
                mFramesSinceFullScreenToggled = 0;
            }
            else
                base.Update(gameTime);
        }

        protected void ToggleFullScreen()
        {
            PresentationParameters pp = GameCore.mGraphics.GraphicsDevice.PresentationParameters;
            // Leaving full screen restores the window to the fixed drawing size, while entering
            // full screen uses the adapter's current desktop mode. The preferred sizes are set
            // before the toggle so the device reset picks them up.
            if (pp.IsFullScreen)
            {
                GameCore.mGraphics.PreferredBackBufferWidth = GameCore.mFixedDrawingWidth;
                GameCore.mGraphics.PreferredBackBufferHeight = GameCore.mFixedDrawingHeight;
            }
            else
            {
                GraphicsAdapter adapter = GameCore.mGraphics.GraphicsDevice.CreationParameters.Adapter;
                GameCore.mGraphics.PreferredBackBufferWidth = adapter.CurrentDisplayMode.Width;
                GameCore.mGraphics.PreferredBackBufferHeight = adapter.CurrentDisplayMode.Height;
            }

            GameCore.mGraphics.ToggleFullScreen();
        }

        protected override bool BeginDraw()
        {
            // When base.BeginDraw returns false, the framework skips Draw and EndDraw, so the
            // render target is pushed only on frames where EndDrawScaling will pop it.
            if (!base.BeginDraw())
                return false;

            BeginDrawScaling();
            return true;
        }

        protected override void EndDraw()
        {
            EndDrawScaling();
            base.EndDraw();
        }

        private void BeginDrawScaling()
        {
            // The mDrawBuffer check covers the case where UseDrawScaling was switched on after
            // LoadContent, when no buffer exists.
            if (bUseDrawScaling && mDrawBuffer != null)
            {
                RenderTargetManager.PushRenderTarget(mDrawBuffer);
                GameCore.mGraphics.GraphicsDevice.DepthStencilBuffer = mDrawDepthBuffer;
            }
        }

        private void EndDrawScaling()
        {
            if (!bUseDrawScaling || mDrawBuffer == null)
                return;

            // Popping hands back the finished fixed-size frame as a texture and restores the
            // previous target, normally the back buffer. The depth buffer is unbound so the back
            // buffer is drawn without it.
            Texture2D finalDrawing = RenderTargetManager.PopRenderTarget();
            GameCore.mGraphics.GraphicsDevice.DepthStencilBuffer = null;

            PresentationParameters pp = GameCore.mGraphics.GraphicsDevice.PresentationParameters;

            // Figure out the aspect ratios
            float aspectBackBuffer = (float)pp.BackBufferWidth / pp.BackBufferHeight;
            float aspectBuffer = (float)GameCore.mFixedDrawingWidth / GameCore.mFixedDrawingHeight;

            Rectangle destination;
            // The frame is fitted to the back buffer's width or height, whichever limits it,
            // keeping the fixed aspect ratio; adding 0.5 rounds to the nearest pixel. Example: a
            // 1280x1024 back buffer with a 1280x720 fixed size gives 1.25 <= 1.78, so height = 720
            // and margin = 152, drawn at (0,152,1280,720). A 1920x1080 back buffer with an 800x600
            // size gives width = 1440 and margin = 240.
            if (aspectBackBuffer <= aspectBuffer)
            {
                // Back Buffer is "taller", black bars top and bottom
                int height = (int)(pp.BackBufferWidth / aspectBuffer + 0.5f);
                int verticalMargin = (pp.BackBufferHeight - height) / 2;
                destination = new Rectangle(0, verticalMargin,
                    pp.BackBufferWidth, height);
            }
            else
            {
                // Back Buffer is "wider", black bars left and right
                int width = (int)(pp.BackBufferHeight * aspectBuffer + 0.5f);
                int horizontalMargin = (pp.BackBufferWidth - width) / 2;
                destination = new Rectangle(horizontalMargin, 0,
                    width, pp.BackBufferHeight);
            }

            // Clear entire back buffer, even if the fixed resolution doesn't match the back buffer
            // this prevents "dirty" pixels outside the bounds of the draw buffer, this is common in windowed mode
            GameCore.mGraphics.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 1, 0);

            // Clearing only the Target is used because no depth buffer is bound here.
            // SpriteBlendMode.None copies the frame opaquely, ignoring its alpha, and
            // SaveStateMode.None leaves the sprite batch's render states in place afterwards.
            GameCore.mSpriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
            GameCore.mSpriteBatch.Draw(
                finalDrawing,                       // Texture to draw
                destination,                        // Rectangle at which to draw the texture
                Color.White);                       // Color to tint the texture
            GameCore.mSpriteBatch.End();
        }

        #endregion

        #region Safe Area

        /// <summary>
        /// Outlines two screen rectangles as debug lines: the outer bounds in red and the inner
        /// bounds in yellow. Each corner is converted from screen to world space through the camera
        /// so the line manager can draw them. Nothing is drawn when there is no line manager.
        /// </summary>
        public static void RenderSafeArea()
        {
            if (GameCore.mLineManager == null)
                return;

            // The capacity matches the eight edges added below, four per rectangle, each running
            // clockwise from its upper-left corner.
            List<Line> lines = new List<Line>(8);

            lines.Add(new Line(
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oOutsideUpperLeft.X, GameCore.ms_oOutsideUpperLeft.Y), false),
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oOutsideLowerRight.X, GameCore.ms_oOutsideUpperLeft.Y), false),
                1.0f, Color.Red));
            lines.Add(new Line(
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oOutsideLowerRight.X, GameCore.ms_oOutsideUpperLeft.Y), false),
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oOutsideLowerRight.X, GameCore.ms_oOutsideLowerRight.Y), false),
                1.0f, Color.Red));
            lines.Add(new Line(
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oOutsideLowerRight.X, GameCore.ms_oOutsideLowerRight.Y), false),
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oOutsideUpperLeft.X, GameCore.ms_oOutsideLowerRight.Y), false),
                1.0f, Color.Red));
            lines.Add(new Line(
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oOutsideUpperLeft.X, GameCore.ms_oOutsideLowerRight.Y), false),
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oOutsideUpperLeft.X, GameCore.ms_oOutsideUpperLeft.Y), false),
                1.0f, Color.Red));

            lines.Add(new Line(
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oInsideUpperLeft.X, GameCore.ms_oInsideUpperLeft.Y), false),
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oInsideLowerRight.X, GameCore.ms_oInsideUpperLeft.Y), false),
                1.0f, Color.Yellow));
            lines.Add(new Line(
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oInsideLowerRight.X, GameCore.ms_oInsideUpperLeft.Y), false),
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oInsideLowerRight.X, GameCore.ms_oInsideLowerRight.Y), false),
                1.0f, Color.Yellow));
            lines.Add(new Line(
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oInsideLowerRight.X, GameCore.ms_oInsideLowerRight.Y), false),
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oInsideUpperLeft.X, GameCore.ms_oInsideLowerRight.Y), false),
                1.0f, Color.Yellow));
            lines.Add(new Line(
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oInsideUpperLeft.X, GameCore.ms_oInsideLowerRight.Y), false),
                GameCore.mCamera.ScreenToWorldLocation(new Vector2(GameCore.ms_oInsideUpperLeft.X, GameCore.ms_oInsideUpperLeft.Y), false),
                1.0f, Color.Yellow));

            GameCore.mLineManager.Draw(
                lines,
                0.0f,
                Color.TransparentBlack,
                "Glow");
        }

        #endregion

    }
}
