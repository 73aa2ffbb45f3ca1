/*
 * Lays out the fixed row of build slots and factories, pauses and resumes the game music as the
 * screen gains or loses focus, and draws the 2D overlay on top of the 3D scene. The overlay is the
 * sky background, tower rank and regen icons, damage and reload bars, player and boss bars, radial
 * menus, countdown and score labels, and player feedback text. What is drawn depends on shared
 * state in GameGlobals.Globals: towers, factories, players, boss, pause flag and game state.
 * SetupTowersAndFactories must run before RenderHudElements, because the factory loop reads every
 * factory entry without a null check.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LorlaRix;
using LorlaRix.Graphics;
using CoreClasses;
using GameGlobals;
using SwarmClasses;


namespace Swarm
{
    public partial class MainGameScreen : Screen
    {
        // Resources / Methods
        public void SetupTowersAndFactories()
        {
            // Towers are stored one per build slot, so both arrays have 8 entries. The tower
            // entries stay null until something fills them, and the render loops skip null
            // entries.
            GameGlobals.Globals.mBuildSlots = new BuildSlot[8];
            GameGlobals.Globals.mTowers = new TowerBase[8];
            GameGlobals.Globals.mFactories = new Factory[2];

            // With the span from -103.5 to 126.5 split into 10 steps, the increment is 23. Columns
            // run from i=0 to i=9, so x goes from -103.5 up to 103.5 and the row is centred on
            // zero.
            float fXValueLeft = -103.5f;
            float fXValueRight = 126.5f;
            float fDiff = fXValueRight - fXValueLeft;
            float fIncrement = fDiff / 10.0f;
            for (int i = 0; i < 10; ++i)
            {
                // Columns 2 and 7 hold the two factories, at x = -57.5 and x = 57.5, raised to y
                // 6.25. The other eight columns become build slots at y -5.
                if (i == 2 || i == 7)
                {
                    int j = 0;
                    if (i == 7)
                    {
                        j = 1;
                    }

                    GameGlobals.Globals.mFactories[j] = new Factory();
                    GameGlobals.Globals.mFactories[j].mPosition = new Vector3(fXValueLeft + (fIncrement * i), 6.25f, -50.0f);
                }
                else
                {
                    // Slot indices are compacted to skip the factory columns: i 0,1 map to 0,1; i
                    // 3-6 map to 2-5; i 8,9 map to 6,7. This fills all 8 slots with no gaps.
                    int nIndex = i;
                    if (i > 2 && i < 7)
                    {
                        nIndex = i - 1;
                    }
                    else if (i > 7)
                    {
                        nIndex = i - 2;
                    }
                    GameGlobals.Globals.mBuildSlots[nIndex] = new BuildSlot();
                    GameGlobals.Globals.mBuildSlots[nIndex].mPosition = new Vector3(fXValueLeft + (fIncrement * i), -5.0f, -50.0f);
                }
            }
        }
        public override void Activate()
        {
            // The global game state is copied from this screen's own state, so shared code sees
            // the state of whichever screen is currently active.
            GameGlobals.Globals.mCurrentGameState = mCurrentScreenGameState;
            try
            {

                // GameHasControl is false while the user's own background music is playing. In
                // that case the music is left alone.
                if (MediaPlayer.GameHasControl)
                {
                    if (MediaPlayer.State == MediaState.Stopped)
                    {
                        MediaPlayer.IsShuffled = true;
                        MediaPlayer.Play(Sounds.Music.GameSong);
                    }

                    MediaPlayer.IsShuffled = true;

                    if (MediaPlayer.State == MediaState.Stopped) // If music stopped - resume playing
                    {
                        MediaPlayer.Play(Sounds.Music.GameSong);
                    }
                    else if (MediaPlayer.State == MediaState.Paused)
                    {
                        MediaPlayer.Resume();
                    }
                }
            }
            catch { } // Fail quietly

            base.Activate();
        }
        public override void Deactive()
        {
            try
            {

                // Music is paused only when the game owns playback, so the user's own music keeps
                // playing across screen changes.
                if (MediaPlayer.GameHasControl)
                {
                    MediaPlayer.Pause();
                }
            }
            catch { } // Fail quietly

            base.Deactive();
        }

        public void Render2DBackground()
        {
            GameCore.mSpriteBatch.Begin();
            // The sky is stretched to a fixed 1280x720 rectangle at the back layer depth, whatever
            // the texture's size.
            GameCore.mSpriteBatch.Draw(mSkyPic, new Rectangle(0, 0, 1280, 720), null, Microsoft.Xna.Framework.Graphics.Color.White, 0f, new Vector2(0.0f, 0.0f), SpriteEffects.None, 1.0f);
            GameCore.mSpriteBatch.End();
        }
        public void RenderTowerRanks()
        {
            mSpriteBatch.Begin();

            for (int i = 0; i < GameGlobals.Globals.mTowers.Length; ++i)
            {
                if (GameGlobals.Globals.mTowers[i] != null)
                {
                    // A tower's icon is shown when the status display is toggled on, when the
                    // tower is the object closest to the player, or when its damage bar is below
                    // 25%. RenderHudElements uses the same rule for tower bars.
                    if (bDisplayTowerStatus || GameGlobals.Globals.mTowers[i] == GameGlobals.Globals.mClosestPlayerObject || GameGlobals.Globals.mTowers[i].mDamageBar.Percantage < 0.25f)
                    {
                        TowerBase oTower = GameGlobals.Globals.mTowers[i];

                        if (oTower.Rank != null && oTower.Rank.RankTexture != null)
                        {
                            // The tower's world position is projected to screen space. The 24x24
                            // rank icon then sits 20 px right of and 45 px above that point.
                            Vector2 oLocation = GameCore.mCamera.WorldToScreenLocation(oTower.mPosition, false);
                            GameCore.mSpriteBatch.Draw(oTower.Rank.RankTexture, new Rectangle((int)oLocation.X + 20, (int)oLocation.Y - 45, 24, 24), null, Microsoft.Xna.Framework.Graphics.Color.White, 0f, Vector2.Zero, SpriteEffects.None, 1.0f);
                        }
                    }
                }
            }
            mSpriteBatch.End();
            // SpriteBatch turns depth testing off while it draws, so depth read and write are
            // switched back on here for the 3D rendering that follows.
            GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
        }
        public void RenderTowerRegenIcons()
        {
            mSpriteBatch.Begin();

            for (int i = 0; i < GameGlobals.Globals.mTowers.Length; ++i)
            {
                // The icon appears only while the tower still has regeneration left in its pool.
                if (GameGlobals.Globals.mTowers[i] != null && GameGlobals.Globals.mTowers[i].mRegenPool > 0.0f)
                {
                    // The brightness pulses between 105 and 255, because abs(sin(2t)) stays in
                    // [0,1]. At t = 0.25 s, sin(0.5) ≈ 0.479, which gives col ≈ 176. One full
                    // pulse lasts about 1.57 s.
                    byte col = (byte)(105 + ( 150 * Math.Abs(Math.Sin(GameCore.mGameTime.TotalGameTime.TotalSeconds * 2))));

                    Vector2 oLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mTowers[i].mPosition, false);
                    // The pulsing grey border and the red fill share the same 24x24 rectangle. It
                    // sits 44 px left of the tower, mirroring the rank icon on the right.
                    GameCore.mSpriteBatch.Draw(GameGlobals.Globals.mHealthBorderTexture, new Rectangle((int)oLocation.X - 44, (int)oLocation.Y - 45, 24, 24), new Microsoft.Xna.Framework.Graphics.Color(col, col, col));
                    GameCore.mSpriteBatch.Draw(GameGlobals.Globals.mHealthTexture, new Rectangle((int)oLocation.X - 44, (int)oLocation.Y - 45, 24, 24), Microsoft.Xna.Framework.Graphics.Color.Red);

                }
            }
            mSpriteBatch.End();
            GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
        }
        /// <summary>
        /// The caller must already have begun GameCore.mSpriteBatch, because this method only
        /// issues DrawString calls.
        /// </summary>
        public void DrawShadowedText(Vector2 oLocation, string szText, float fScale, float fOpacity)
        {
            // A black copy drawn 2 px down and right gives the shadow; the white copy is drawn
            // over it. fOpacity from 0 to 1 maps to alpha 0-255 for both copies.
            GameCore.mSpriteBatch.DrawString(GameCore.mBasicFont, szText, oLocation + new Vector2(2.0f, 2.0f), new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.Black, (byte)(255.0f*fOpacity)), 0f, Vector2.Zero, fScale, SpriteEffects.None, 0);
            GameCore.mSpriteBatch.DrawString(GameCore.mBasicFont, szText, oLocation, new Microsoft.Xna.Framework.Graphics.Color(Microsoft.Xna.Framework.Graphics.Color.White, (byte)(255.0f * fOpacity)), 0f, Vector2.Zero, fScale, SpriteEffects.None, 0);
        }
        public void RenderHudElements()
        {
            // Game over always wins over pause: the game-over frame is shown and the pause frame
            // is forced hidden.
            if (GameGlobals.Globals.mCurrentGameState == GameStateOld.GameOver)
            {
                mFrmGameOverFrame.IsVisible = true;
                mFrmPauseFrame.IsVisible = false;
            }
            else
            {
                mFrmGameOverFrame.IsVisible = false;

                if (GameGlobals.Globals.bIsPaused && GameGlobals.Globals.mCurrentGameState != GameStateOld.GameOver)
                {
                    // The pause frame is held back while the controller-disconnect prompt is up,
                    // so the two never overlap.
                    if (!mControllerDisconnectPrompt.Visible)
                    {
                        mFrmPauseFrame.IsVisible = GameGlobals.Globals.bIsPaused;
                    }
                }
                else if (!GameGlobals.Globals.bIsPaused && !mPauseFaders[0].IsFading)
                {
                    mFrmPauseFrame.IsVisible = false;
                }
            }

            int nParticles = 0;
            nParticles += GameGlobals.Globals.mSmokePlumeSystem.ActiveParticleCount;
            nParticles += GameGlobals.Globals.mLaserHitParticleSystem.ActiveParticleCount;
            nParticles += GameGlobals.Globals.mExplosionSmokeSystem.ActiveParticleCount;
            nParticles += GameGlobals.Globals.mExplosionSystem.ActiveParticleCount;

            Microsoft.Xna.Framework.Graphics.Color col = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 255); // Fully visible

            for (int i = 0; i < GameGlobals.Globals.mTowers.Length; ++i)
            {
                if (GameGlobals.Globals.mTowers[i] != null)
                {
                    if (bDisplayTowerStatus || GameGlobals.Globals.mTowers[i] == GameGlobals.Globals.mClosestPlayerObject || GameGlobals.Globals.mTowers[i].mDamageBar.Percantage < 0.25f)
                    {
                        TowerBase oTowerBase = GameGlobals.Globals.mTowers[i];

                        oTowerBase.mDamageBar.Draw(GameCore.mSpriteBatch);
                        oTowerBase.mReloadBar.Draw(GameCore.mSpriteBatch);
                    }
                }
            }
            // Every factory entry is read without a null check, which relies on
            // SetupTowersAndFactories having created both.
            for (int i = 0; i < GameGlobals.Globals.mFactories.Length; ++i)
            {
                if (GameGlobals.Globals.mFactories[i].bIsAlive)
                {
                    if (bDisplayTowerStatus || GameGlobals.Globals.mFactories[i] == GameGlobals.Globals.mClosestPlayerObject || GameGlobals.Globals.mFactories[i].mDamageBar.Percantage < 0.25f)
                    {
                        GameGlobals.Globals.mFactories[i].mDamageBar.Draw(GameCore.mSpriteBatch);
                    }
                }
            }

            mPlayerHealthTrackingBar.Draw(GameCore.mSpriteBatch);
            mPlayerEnergyTrackingBar.Draw(GameCore.mSpriteBatch);

            // A newline after each letter stacks the label vertically. It is placed 175 px above
            // the bar's position and fades with the bar's opacity.
            DrawShadowedText(new Vector2(mPlayerHealthTrackingBar.mPosition.X + 3, mPlayerHealthTrackingBar.mPosition.Y - 175), "H\ne\na\nl\nt\nh", 0.5f, mPlayerHealthTrackingBar.Opacity);
            DrawShadowedText(new Vector2(mPlayerEnergyTrackingBar.mPosition.X + 3, mPlayerEnergyTrackingBar.mPosition.Y - 175), "E\nn\ne\nr\ng\ny", 0.5f, mPlayerEnergyTrackingBar.Opacity);

            if (GameGlobals.Globals.mPlayer2 != null)
            {
                mPlayer2HealthTrackingBar.Draw(GameCore.mSpriteBatch);
                mPlayer2EnergyTrackingBar.Draw(GameCore.mSpriteBatch);

                DrawShadowedText(new Vector2(mPlayer2HealthTrackingBar.mPosition.X + 3, mPlayer2HealthTrackingBar.mPosition.Y - 175), "H\ne\na\nl\nt\nh", 0.5f, mPlayer2HealthTrackingBar.Opacity);
                DrawShadowedText(new Vector2(mPlayer2EnergyTrackingBar.mPosition.X + 3, mPlayer2EnergyTrackingBar.mPosition.Y - 175), "E\nn\ne\nr\ng\ny", 0.5f, mPlayer2EnergyTrackingBar.Opacity);
            }

            if (GameGlobals.Globals.mBoss != null)
            {
                // The boss bar fades in over the first second after spawning. At 0.4 s its opacity
                // is 0.4; from 1 s on it stays fully opaque.
                if (GameGlobals.Globals.mBoss.mTimeSinceSpawned > 1.0f)
                {
                    mBossHealthTrackingBar.Opacity = 1.0f;
                }
                else
                {
                    mBossHealthTrackingBar.Opacity = GameGlobals.Globals.mBoss.mTimeSinceSpawned;
                }
                mBossHealthTrackingBar.Draw(GameCore.mSpriteBatch);
                DrawShadowedText(new Vector2(mBossHealthTrackingBar.mPosition.X + 50, mBossHealthTrackingBar.mPosition.Y + 2), "Boss Health", 0.5f, mBossHealthTrackingBar.Opacity);

            }

            if (mTier1RadialMenu != null)
            {
                mTier1RadialMenu.Draw();
            }
            if (mTier2RadialMenu != null)
            {
                mTier2RadialMenu.Draw();
            }
            // Player 2's radial menus are drawn only while a second player has joined.
            if (GameGlobals.Globals.mPlayer2 != null)
            {
                if (mTier1RadialMenu2 != null)
                {
                    mTier1RadialMenu2.Draw();
                }
                if (mTier2RadialMenu2 != null)
                {
                    mTier2RadialMenu2.Draw();
                }
            }

            // Between waves, before the next wave starts, the label counts down from 5 in trial
            // mode or 10 otherwise.
            if (!EnemyManager.WaveStarted && mCurrentScreenGameState == GameStateOld.InBetweenWaves)
            {
                mLblCountDown.Show();
                // Remaining time is truncated and then 1 is added, so the label reads 1 in the
                // final second rather than 0. For example, 3.2 s elapsed of 10 gives 6.8, which
                // becomes 6 and then shows 7.
                mLblCountDown.Text = (((int)((Guide.IsTrialMode ? 5 : 10) - EnemyManager.TimeSinceWaveChange) + 1).ToString("0"));
            }
            else
            {
                // A respawn countdown appears only while at least one factory is alive and play is
                // active. If both players are dead, player 1's timer takes precedence.
                if (!GameGlobals.Globals.mPlayer.bIsAlive && (GameGlobals.Globals.mFactories[0].bIsAlive || GameGlobals.Globals.mFactories[1].bIsAlive) && (mCurrentScreenGameState == GameStateOld.PlayingMainGame || mCurrentScreenGameState == GameStateOld.InBetweenWaves))
                {
                    mLblCountDown.Show();
                    if (GameGlobals.Globals.mFactories[0].bIsAlive || GameGlobals.Globals.mFactories[1].bIsAlive)
                    {
                        mLblCountDown.Text = (((int)(Settings.PlayerRespawnTime - GameGlobals.Globals.mPlayer.mTimeSinceDeath) + 1).ToString("0"));
                    }
                }
                else if (GameGlobals.Globals.mPlayer2 != null && !GameGlobals.Globals.mPlayer2.bIsAlive && (GameGlobals.Globals.mFactories[0].bIsAlive || GameGlobals.Globals.mFactories[1].bIsAlive) && (mCurrentScreenGameState == GameStateOld.PlayingMainGame || mCurrentScreenGameState == GameStateOld.InBetweenWaves))
                {
                    mLblCountDown.Show();
                    if (GameGlobals.Globals.mFactories[0].bIsAlive || GameGlobals.Globals.mFactories[1].bIsAlive)
                    {
                        mLblCountDown.Text = (((int)(Settings.PlayerRespawnTime - GameGlobals.Globals.mPlayer2.mTimeSinceDeath) + 1).ToString("0"));
                    }
                }
                else
                {
                    mLblCountDown.Hide();
                }
            }

            if (GameGlobals.Globals.mPlayer2 == null)
            {
                // The join prompt's base opacity follows the score label at 40%. For the first 20
                // s of a new game it pulses up to 60% more, via abs(sin(3t)); after that it adds a
                // steady 0.2.
                float fOpacity = mLblScore.Opacity * 0.4f;
                if ( mTimeSinceNewGameStarted < 20.0f )
                {
                    float fExtraOpac = (float)Math.Abs( Math.Sin(GameCore.mGameTime.TotalGameTime.TotalSeconds * 3));
                    fOpacity += fExtraOpac * 0.6f;
                }
                else
                {
                    fOpacity += 0.2f;
                }

                GameCore.mSpriteBatch.DrawString(GameCore.mBasicFont, "P2 Press \nStart to \nJoin Game", new Vector2(1080, 140.0f), new Microsoft.Xna.Framework.Graphics.Color(new Vector4(1.0f, 1.0f, 1.0f, fOpacity)), 0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
            }

            // With the "###,###,###" format, a value of zero produces an empty string, so these
            // labels show nothing at 0.
            mLblResources.Text = GameGlobals.Globals.mResources.ToString("###,###,###");
            mLblResources2.Text = GameGlobals.Globals.mResources2.ToString("###,###,###");
            mLblScore.Text = GameGlobals.Globals.mScore.ToString("###,###,###");
            // The enemy count adds ships still to spawn this wave to ships currently alive.
            mLblEnemies.Text = (EnemyManager.ShipsLeftThisWave + EnemyManager.mEnemyShips.Count).ToString("###,###,###");
            // The selected special's enum value is used directly as an index into the icon texture
            // array.
            mLblSpecial.BackTexture = mSpecialIconTextures[(int)GameGlobals.Globals.mPlayer.mSelectedSpecial];
            if (GameGlobals.Globals.mPlayer2 != null)
            {
                mLblSpecial2.BackTexture = mSpecialIconTextures[(int)GameGlobals.Globals.mPlayer2.mSelectedSpecial];
            }
            // The HUD is drawn after the label texts are updated, so it shows this frame's values.
            mHUD.Draw();


            if (mPlayer1FeedBackTextAlpha > 0.0f)
            {
                // The feedback text's anchor X is clamped into the range from fFeedBackTextMinX to
                // fFeedBackTextMaxX, which keeps it on screen. The clamped value is stored back
                // into the field.
                if (mPlayer1FeedBackTextLocation.X < fFeedBackTextMinX)
                {
                    mPlayer1FeedBackTextLocation.X = fFeedBackTextMinX;
                }
                else if (mPlayer1FeedBackTextLocation.X > fFeedBackTextMaxX)
                {
                    mPlayer1FeedBackTextLocation.X = fFeedBackTextMaxX;
                }

                // The text is measured at the same 0.55 scale it is drawn at. Subtracting half the
                // width centres it horizontally on the anchor.
                Vector2 oOffset = mTier1RadialMenu.mTitleFont.MeasureString(mPlayer1FeedbackText) * 0.55f;
                GameCore.mSpriteBatch.DrawString(mTier1RadialMenu.mTitleFont, mPlayer1FeedbackText, mPlayer1FeedBackTextLocation - new Vector2(oOffset.X * 0.5f, 0.0f), new Microsoft.Xna.Framework.Graphics.Color(mPlayer1FeedBackTextColor, (byte)(255.0f * mPlayer1FeedBackTextAlpha)), 0f, Vector2.Zero, 0.55f, SpriteEffects.None, 0);
            }

            if (mPlayer2FeedBackTextAlpha > 0.0f)
            {
                if (mPlayer2FeedBackTextLocation.X < fFeedBackTextMinX)
                {
                    mPlayer2FeedBackTextLocation.X = fFeedBackTextMinX;
                }
                else if (mPlayer2FeedBackTextLocation.X > fFeedBackTextMaxX)
                {
                    mPlayer2FeedBackTextLocation.X = fFeedBackTextMaxX;
                }

                // Player 2's feedback uses the same clamping and centring as player 1's. It is
                // also measured and drawn with the font from player 1's tier-1 radial menu.
                Vector2 oOffset = mTier1RadialMenu.mTitleFont.MeasureString(mPlayer2FeedbackText) * 0.55f;
                GameCore.mSpriteBatch.DrawString(mTier1RadialMenu.mTitleFont, mPlayer2FeedbackText, mPlayer2FeedBackTextLocation - new Vector2(oOffset.X * 0.5f, 0.0f), new Microsoft.Xna.Framework.Graphics.Color(mPlayer2FeedBackTextColor, (byte)(255.0f * mPlayer2FeedBackTextAlpha)), 0f, Vector2.Zero, 0.55f, SpriteEffects.None, 0);
            }

            if (bDrawBounds)
            {
                // Depth testing is turned off so the bounds lines draw over all scene geometry,
                // then restored for the rest of the frame.
                GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferEnable = false;
                GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = false;
                GameCore.mLineManager.Draw(mFrameTestLines, 0.1f, Microsoft.Xna.Framework.Graphics.Color.Red, "Standard");
                GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
            }
        }
    }
}
