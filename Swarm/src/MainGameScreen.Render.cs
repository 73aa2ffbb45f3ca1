/*
 * Draws one frame of the main game screen and keeps online presence in step with the game. Render
 * sets depth and texture-sampling state, draws the opaque bridge with blending off, then the
 * blended world (build slots, factories, towers, players, enemies, projectiles, particles,
 * shockwaves), then a sprite-batch HUD with shield and burn overlays, then pop-ups and prompts,
 * and finally the base screen's render. Most state it reads lives in static Globals fields, and
 * the build slots' selection flags are recomputed here each frame just before they draw.
 * GetGamerByIndex looks up a signed-in gamer by controller, and UpdateRichPresence picks one
 * presence mode for every signed-in gamer.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using GameGlobals;

using LorlaRix;
using LorlaRix.Sensor;
using LorlaRix.Graphics;
using SwarmClasses;

namespace Swarm
{
    public partial class MainGameScreen : Screen
    {
        #region Screen Methods

        /// <summary>
        /// Order matters: the world draws before the HUD batch, and base.Render runs last so the
        /// console covers everything.
        /// </summary>
        public override void Render()
        {
            // Render the 2d skybox
            Render2DBackground();            

            // Enable the depth buffer
            GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            // Enable the depth buffer writes
            GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;

            // Set the proper texture addressing mode
            GameCore.mGraphics.GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
            // Wrap on every axis makes texture coordinates outside 0 to 1 repeat the texture; only
            // sampler 0 is set.
            GameCore.mGraphics.GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Wrap;
            GameCore.mGraphics.GraphicsDevice.SamplerStates[0].AddressW = TextureAddressMode.Wrap;

            // Draw the bridge
            GameCore.mGraphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            mBridge.Draw(); // Bridge has no alpha, so order doesn't matter.
            // Blending is turned back on here and stays on for every draw after the bridge.
            GameCore.mGraphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
            
            // Draw the build slot bases
            for (int i = 0; i < Globals.mBuildSlots.Length; i++)
            {
                // Player 1's slot is tested first, so if both players pick the same slot it shows
                // player 1's orange. mSelectedColor is static and set just before each slot's
                // Draw, so each slot uses whichever color was set last: slot 3 active for player 1
                // draws orange (1, 0.5, 0.1), and slot 5 active for player 2 draws green.
                if (i == Globals.mActiveBuildSlot)
                {
                    BuildSlot.mSelectedColor = new Vector3(1.0f, 0.5f, 0.1f);
                    Globals.mBuildSlots[i].bIsSelected = true;
                }
                else if (Globals.mPlayer2 != null && i == Globals.mActiveBuildSlot2)
                {
                    BuildSlot.mSelectedColor = new Vector3(0.25f, 1.0f, 0.25f);
                    Globals.mBuildSlots[i].bIsSelected = true;
                }
                else
                {
                    // Clearing the flag every frame stops a slot that was selected last frame from
                    // staying highlighted.
                    Globals.mBuildSlots[i].bIsSelected = false;
                }

                Globals.mBuildSlots[i].Draw();
            }

            // Draw the factories
            Globals.mFactories[0].Draw();
            Globals.mFactories[1].Draw();

            // Draw the towers after
            for (int i = 0; i < Globals.mTowers.Length; i++)
            {
                // mTowers is indexed by build slot, as the aiming code below shows, and a null
                // entry has no tower to draw.
                if (Globals.mTowers[i] != null)
                {
                    Globals.mTowers[i].Draw();
                }
            }

            RenderTowerRanks();
            RenderTowerRegenIcons();

            // Draw the player
            Globals.mPlayer.Draw();
            // The color swap applies only to this draw; restoring it afterwards leaves the
            // effect's stored diffuse color as it was before this call.
            if (Globals.mPlayer2 != null)
            {
                // Store the original color
                Vector3 vOriginalColor = ((BasicEffect)Globals.mPlayer2.ObjectModel.Meshes[0].Effects[0]).DiffuseColor;

                // Swap it to the green variant
                ((BasicEffect)Globals.mPlayer2.ObjectModel.Meshes[0].Effects[0]).DiffuseColor = new Vector3(0.3f, 0.55f, 0.3f);

                // Draw it
                Globals.mPlayer2.Draw();

                // Swap the color back
                ((BasicEffect)Globals.mPlayer2.ObjectModel.Meshes[0].Effects[0]).DiffuseColor = vOriginalColor;
            }

            // Draw the enemies
            EnemyManager.DrawShips();

            // Draw the projectiles
            ProjectileManager.Draw();

            if (GameGlobals.Globals.bDrawBoundingSpheres)
            {
                DrawBoundingSpheres();
            }

            // Check for towers that are being aimed
            GamePadThumbSticks oThumbSticks = SensorXNAGamePad.CurrentState[(int)Globals.mPlayer.mPlayerIndex].ThumbSticks;
            // The threshold is compared with the squared stick length, so it is in squared units:
            // a threshold of 0.25 is reached at half deflection. Player 1 can also aim with Q and
            // E on the keyboard; player 2 below has only gamepad input.
            if (oThumbSticks.Right.LengthSquared() >= Settings.TowerAimingThreshold || SensorXNAKeyboard.IsKeyDown(Keys.Q) || SensorXNAKeyboard.IsKeyDown(Keys.E) || 
                (SensorXNAGamePad.GetCurrentGamePadState(Globals.mPlayer.mPlayerIndex).DPad.Left == ButtonState.Pressed || 
                SensorXNAGamePad.GetCurrentGamePadState(Globals.mPlayer.mPlayerIndex).DPad.Right == ButtonState.Pressed))
            {
                // Player 1 is aiming
                if (Globals.mActiveBuildSlot != -1 && Globals.mTowers[Globals.mActiveBuildSlot] != null)
                {
                    Globals.mTowers[Globals.mActiveBuildSlot].DrawAimingLines();
                }
            }
            if (Globals.mPlayer2 != null)
            {
                if (SensorXNAGamePad.CurrentState[(int)Globals.mPlayer2.mPlayerIndex].ThumbSticks.Right.LengthSquared() >= Settings.TowerAimingThreshold ||
                    (SensorXNAGamePad.GetCurrentGamePadState(Globals.mPlayer2.mPlayerIndex).DPad.Left == ButtonState.Pressed ||
                    SensorXNAGamePad.GetCurrentGamePadState(Globals.mPlayer2.mPlayerIndex).DPad.Right == ButtonState.Pressed))
                {
                    // Player 2 is aiming
                    if (Globals.mActiveBuildSlot2 != -1 && Globals.mTowers[Globals.mActiveBuildSlot2] != null)
                    {
                        Globals.mTowers[Globals.mActiveBuildSlot2].DrawAimingLines();
                    }
                }
            }

            // Particle systems
            Globals.DrawParticleSystems();

            // Draw the tower proximity particle systems
            mPlayer1LeechParticleSystem.Draw(GameCore.mGameTime);
            mPlayer1RepairParticleSystem.Draw(GameCore.mGameTime);
            mPlayer2LeechParticleSystem.Draw(GameCore.mGameTime);
            mPlayer2RepairParticleSystem.Draw(GameCore.mGameTime);

            // Render shockwaves
            ShockwaveManager.RenderShockwaves(mShockwavePostProcess, mShockwaveDrawBuffer);
            
            // Draw HUD
            mSpriteBatch.Begin();

            // Draw player 1 shields first
            Globals.mPlayer.DrawShield();

            // Draw player 2 shields if they are in the game
            if (Globals.mPlayer2 != null)
            {
                Globals.mPlayer2.DrawShield();
            }

            // Progress is elapsed time over the special's duration. With a 10 s duration and 0.25
            // s elapsed, progress is 0.025, below 0.05, so alpha is 255 × 0.5 ≈ 127 while fading
            // in. Between 0.05 and 0.75 the shield stays fully opaque white.
            if (Globals.mSpecialShieldObject.bIsCollideable)
            {
                float fShieldProgress = (Player.mTimeSinceShieldSpecialActivated / Settings.ShieldSpecialDuration);
                Color oShieldColor = Color.White;

                if (fShieldProgress < 0.05f)
                {
                    // Fade in
                    oShieldColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * (fShieldProgress / 0.05f)));
                }
                else if (fShieldProgress > 0.75f)
                {
                    // The alpha pulses between 155 and 255 as |sin(10t)|, which repeats about
                    // every 0.31 s, to flag that the shield is ending.
                    float fPulse = (float)Math.Abs(Math.Sin(GameCore.mGameTime.TotalGameTime.TotalSeconds * 10));
                    oShieldColor = new Color((byte)255, (byte)255, (byte)255, (byte)(155 + 100 * fPulse));
                }

                // The shield covers a 1280 by 400 band starting at y = 390.
                GameCore.mSpriteBatch.Draw(mSpecialShieldTexture,
                new Rectangle(0, 390, 1280, 400), oShieldColor);
            }

            RenderHudElements();

            // The white flash lasts 2 s after the kill-all special, with fBurnRatio running from 1
            // down to 0. At 0.5 or above, alpha is 127.5r + 127.5: 255 at r = 1, about 191 at r =
            // 0.5. Below 0.5 it is 382.5r, which also gives about 191 at r = 0.5, so the curve is
            // continuous and falls to 0. Because of the else-if, player 1's flash takes precedence
            // and only one flash draws at a time.
            if (Globals.mPlayer.mLastSpecialUsed == PlayerSpecial.KillAllEnemies && Globals.mPlayer.mTimeSinceLastSpecialUsed < 2.0f)
            {
                // Player 1 is burning
                float fBurnRatio = 1 - Globals.mPlayer.mTimeSinceLastSpecialUsed / 2.0f;
                Color oBurnColor = Color.White;
                if (fBurnRatio >= 0.5f)
                {
                    oBurnColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * fBurnRatio * 0.5f + 0.5f * 255));
                }
                else
                {
                    oBurnColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * fBurnRatio * 0.5f + 1.0f * 255 * fBurnRatio));
                }
                GameCore.mSpriteBatch.Draw(Globals.mWhiteTexture,
                new Rectangle(0, 0, 1280, 720), oBurnColor);
            }
            else if (Globals.mPlayer2 != null && Globals.mPlayer2.mLastSpecialUsed == PlayerSpecial.KillAllEnemies &&
                Globals.mPlayer2.mTimeSinceLastSpecialUsed < 2.0f)
            {
                // Player 2 is burning
                float fBurnRatio = 1 - Globals.mPlayer2.mTimeSinceLastSpecialUsed / 2.0f;
                Color oBurnColor = Color.White;
                if (fBurnRatio >= 0.5f)
                {
                    oBurnColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * fBurnRatio * 0.5f + 0.5f * 255));
                }
                else
                {
                    oBurnColor = new Color((byte)255, (byte)255, (byte)255, (byte)(255 * fBurnRatio * 0.5f + 1.0f * 255 * fBurnRatio));
                }
                GameCore.mSpriteBatch.Draw(Globals.mWhiteTexture,
                new Rectangle(0, 0, 1280, 720), oBurnColor);
            }
            // The HUD batch is ended before the pop-ups and prompts draw.
            mSpriteBatch.End();

            mPopUpTip.Draw();
            mUnlockRestartPopUp.Draw();
            mControllerDisconnectPrompt.Draw();
            ((Swarm)GameCore.mGame).mSavePrompt.Draw();
            
            // Always put this last to allow console drawing on top of everything 
            base.Render();
        }

        /// <summary>
        /// Draws the debug spheres for every player object, then the enemy ships' spheres through
        /// EnemyManager.
        /// </summary>
        public void DrawBoundingSpheres()
        {
            // Draw the bounding sphere of each game object
            for (int i = 0; i < Globals.mPlayerObjects.Count; i++)
            {
                GameObject oObject = Globals.mPlayerObjects[i];

                UtilityFunctions.Draw2dBoundingSphere(oObject.ObjectBoundingSphere, 0.3f, Color.White);
            }
            EnemyManager.DrawShips2dBoundingSpheres();
        }

        /// <summary>
        /// Matches on each gamer's PlayerIndex property instead of position in the collection.
        /// Returns the first match, or null when no signed-in gamer uses that controller.
        /// </summary>
        public static SignedInGamer GetGamerByIndex(PlayerIndex nIndex)
        {
            // Supposed to be a safe alternative to Gamer.SignedInGamers[index]
            for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
            {
                if (Gamer.SignedInGamers[i].PlayerIndex == nIndex)
                {
                    return Gamer.SignedInGamers[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing until gamer services exist. The checks run in priority order, so a paused
        /// boss fight reports Paused and a visible tip beats the wave state. The boss bar counts
        /// only at full opacity, so a bar that is still fading in does not. If no branch matches,
        /// the gamer's presence keeps its previous value. Every signed-in gamer gets the same mode.
        /// </summary>
        public void UpdateRichPresence()
        {
            // If gamer services are created, update presence for all signed in gamers
            if (Swarm.bGamerServicesCreated)
            {
                for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
                {
                    if (GameGlobals.Globals.bIsPaused)
                    {
                        // Paused
                        Gamer.SignedInGamers[i].Presence.PresenceMode = GamerPresenceMode.Paused;
                    }
                    else if (mPopUpTip.Visible)
                    {
                        // Reading tips
                        Gamer.SignedInGamers[i].Presence.PresenceMode = GamerPresenceMode.TutorialMode;
                    }
                    else if (mBossHealthTrackingBar.Opacity >= 1)
                    {
                        // Boss fight
                        Gamer.SignedInGamers[i].Presence.PresenceMode = GamerPresenceMode.BattlingBoss;
                    }
                    else if (GameGlobals.Globals.mCurrentGameState == GameStateOld.NewGameStarting)
                    {
                        // Prepping
                        Gamer.SignedInGamers[i].Presence.PresenceMode = GamerPresenceMode.StartingGame;
                    }
                    else if (GameGlobals.Globals.mCurrentGameState == GameStateOld.InBetweenWaves ||
                        GameGlobals.Globals.mCurrentGameState == GameStateOld.PlayingMainGame)
                    {
                        // On wave #
                        Gamer.SignedInGamers[i].Presence.PresenceMode = GamerPresenceMode.Stage;
                        // Stage mode carries the current wave number as its value, both between
                        // waves and while playing.
                        Gamer.SignedInGamers[i].Presence.PresenceValue = EnemyManager.WaveNumber;
                    }
                    else if (GameGlobals.Globals.mCurrentGameState == GameStateOld.GameOver)
                    {
                        // Game over
                        Gamer.SignedInGamers[i].Presence.PresenceMode = GamerPresenceMode.GameOver;
                    }
                }
            }
        }

        #endregion
    }
}
