/*
 * Shows a logo centred on a black 1280x720 screen and then closes toward the main menu. It leaves
 * on a mouse release, on Start or A from any of the four pads, on Space or Enter, or after more
 * than two seconds of being fully opened. Input is ignored while the screen is still opening.
 */
using LorlaRix;
using LorlaRix.Sensor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Swarm
{
    /// <summary>
    /// This screen simply displays the studio logo and waits for input to go to the menu.
    /// </summary>
    public class SplashScreen : LorlaRix.Screen
    {
        public Texture2D mLogoTexture;
        public float mTimeThisDisplay;
        /// <summary>
        /// Display time in seconds. It is counted only while the screen state is Opened.
        /// </summary>
        public const float mTimeToDisplay = 2;

        public SplashScreen(Game game)
            : base(0, 0, 1280, 720, game, null)
        {
            mSpriteBatch = GameCore.mSpriteBatch;
        }

        public override void LoadContent()
        {
            mLogoTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\AlteredLogo");
            base.LoadContent();
        }

        public override void Render()
        {
            GameCore.mGraphics.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 1.0f, 0);
            GameCore.mSpriteBatch.Begin();
            // Integer division centres the texture. For example, a logo 501 pixels wide gives
            // 501/2 = 250, so x = 640 - 250 = 390.
            GameCore.mSpriteBatch.Draw(mLogoTexture, new Vector2(640 - (mLogoTexture.Width / 2), 360 - (mLogoTexture.Height / 2)), Color.White);
            GameCore.mSpriteBatch.End();
            base.Render();
        }

        public override bool ProcessMouse(MouseEvent mouseEvent, MouseButtons mouseButton)
        {
            // if a click, skip the rest and go to the main menu
            if (mouseEvent == MouseEvent.MouseReleased && this.mScreenState != ScreenState.Opening)
            {
                this.mNextState = GameGlobals.GameStateSwitchOld.MainMenu;
                this.Close();
            }
            return base.ProcessMouse(mouseEvent, mouseButton);
        }

        public override GameStateSwitch Update(GameTime gameTime)
        {
            // if a key is press, skip the rest and go to the main menu
            if (SensorXNAGamePad.WasStartJustPressed(PlayerIndex.One) || SensorXNAGamePad.WasAJustPressed(PlayerIndex.One) ||
                SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Two) || SensorXNAGamePad.WasAJustPressed(PlayerIndex.Two) ||
                SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Three) || SensorXNAGamePad.WasAJustPressed(PlayerIndex.Three) ||
                SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Four) || SensorXNAGamePad.WasAJustPressed(PlayerIndex.Four) ||
                SensorXNAKeyboard.WasKeyJustPressed(Keys.Space) || SensorXNAKeyboard.WasKeyJustPressed(Keys.Enter))
            {
                // A press during Opening is dropped, not queued, so the player must press again
                // once the screen has opened.
                if (this.mScreenState != ScreenState.Opening)
                {
                    this.mNextState = GameGlobals.GameStateSwitchOld.MainMenu;
                    this.Close();
                }
            }

            // move to menu after mTimeToDisplay seconds has elapsed
            if (this.mScreenState == ScreenState.Opened)
            {
                mTimeThisDisplay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // The timer accumulates per frame and closes the screen on the first frame where
                // it exceeds 2 seconds.
                if (mTimeThisDisplay > mTimeToDisplay)
                {
                    this.mNextState = GameGlobals.GameStateSwitchOld.MainMenu;
                    this.Close();
                }
            }

            return base.Update(gameTime);
        }

    }
}
