/*
 * Advances the main play screen by one frame. Music, any pending high-score save, special cooldown
 * timers and rich presence are handled on every frame. The game itself only runs while the screen
 * is open, nothing is paused and no pop-up is showing: the new-game branch brings in factories,
 * build slots, two starting towers and the player on a timer, and the play branch runs waves,
 * second-player drop-in, radial menus, input, game objects and aiming. Both branches then share
 * the enemy, projectile, collision, particle and bar updates. The GUI section then handles
 * pop-ups, game-over name entry, the pause menu and the pause key before returning the base
 * result.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using LorlaRix;
using LorlaRix.Sensor;
using LorlaRix.GUI;
using LorlaRix.Graphics;

using SwarmClasses;

namespace Swarm
{
    public partial class MainGameScreen : Screen
    {
        /// <summary>
        /// All timers in this method are advanced by gameTime.ElapsedGameTime, and all effects land
        /// in screen fields, GameGlobals.Globals or EnemyManager; the only value handed back is the
        /// base screen's result. The order of sections matters: menus and input run before the
        /// game-over test, game objects before collisions, and collisions before dead towers are
        /// removed.
        /// </summary>
        public override GameStateSwitch Update(GameTime gameTime)
        {
            #region Global Functionality

            // The song logic only runs while the screen is fully open; in any other screen state a
            // paused media player is resumed so music is not left frozen while the screen opens or
            // closes.
            if (mScreenState == ScreenState.Opened)
            {
                GameGlobals.Sounds.Music.UpdateGameSong();
            }
            else if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
            }

            // The save request stays pending across frames until it is written or storage is to be
            // ignored, so it is retried every frame; while no device is connected and storage is
            // not being ignored, the storage prompt is requested again each frame.
            if (bHighScoresSaveNeeded)
            {
                if ((Swarm.ms_oMainStorageDevice != null) && Swarm.ms_oMainStorageDevice.IsConnected)
                {
                    // The flag is cleared only after SaveToFile returns, so a save that throws
                    // leaves the request pending for the next frame.
                    GameGlobals.Globals.mHighScores.SaveToFile(Swarm.ms_oMainStorageDevice, "EndlessSwarm", GameGlobals.Settings.HighScoresFile);
                    bHighScoresSaveNeeded = false;
                }
                else if (Swarm.ms_bIgnoreStorageDevice)
                {
                    // With storage ignored, the request is dropped without writing; the scores
                    // added this session remain only in the in-memory table.
                    bHighScoresSaveNeeded = false;
                }
                else
                {
                    (GameCore.mGame as Swarm).PromptForStorageDevice();
                }
            }

            // Music is started only when the game owns the media player. bMusicStartRequested
            // keeps Play from being issued again on the frames after the request while the state
            // still reads Stopped; it resets once Playing is seen, so a later stop leads to a
            // fresh Play.
            if (mScreenState == ScreenState.Opened && MediaPlayer.GameHasControl)
            {
                if (MediaPlayer.State == MediaState.Stopped && !bMusicStartRequested)
                {
                    // Shuffle is set before Play so it takes effect for this start.
                    MediaPlayer.IsShuffled = true;
                    MediaPlayer.Play(GameGlobals.Sounds.Music.GameSong);
                    bMusicStartRequested = true;
                }
                else if (MediaPlayer.State == MediaState.Playing)
                {
                    bMusicStartRequested = false;
                }
            }

            // The special cooldown timers sit outside the opened-and-unpaused gate, so they keep
            // counting while paused, during pop-ups and after game over; player 2's only counts
            // once that player has joined.
            GameGlobals.Globals.mPlayer.mTimeSinceLastSpecialUsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (GameGlobals.Globals.mPlayer2 != null)
            {
                GameGlobals.Globals.mPlayer2.mTimeSinceLastSpecialUsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            // The pause frame is updated here only while it is visible but the paused flag is off,
            // such as while it is still showing after a resume; when paused, the pause branch near
            // the end updates it instead, so it is never updated twice in one frame.
            if (mFrmPauseFrame.IsVisible && !GameGlobals.Globals.bIsPaused)
            {
                mFrmPauseFrame.Update(gameTime);
            }

            UpdateRichPresence();

            // Main gate for the simulation. It requires the screen to be open, the game unpaused,
            // no pause frame, tip or unlock pop-up showing, and the screen's own state not
            // GameOver. Once GameOver is reached, nothing inside runs again, including enemy,
            // projectile and collision updates; only the GUI section below keeps working.
            if (mScreenState == ScreenState.Opened && !GameGlobals.Globals.bIsPaused && !mFrmPauseFrame.IsVisible && !mPopUpTip.Visible && !mUnlockRestartPopUp.Visible && mCurrentScreenGameState != GameGlobals.GameStateOld.GameOver)
            {
                // The screen keeps its own copy of the global state and copies it only when they
                // differ, so the wave labels fade in once on each entry into InBetweenWaves rather
                // than restarting their fade every frame.
                if (mCurrentScreenGameState != GameGlobals.Globals.mCurrentGameState)
                {
                    mCurrentScreenGameState = GameGlobals.Globals.mCurrentGameState;
                    if (GameGlobals.Globals.mCurrentGameState == GameGlobals.GameStateOld.InBetweenWaves)
                    {
                        (mLblStartsIn.ControlAnimator as ControlFader).FadeIn();
                        (mLblWaveNumber.ControlAnimator as ControlFader).FadeIn();
                    }
                }

                // Gamer profiles are fetched one at a time. The scan over pads 0 to 3 starts a
                // request for the first signed-in gamer that has no cached profile, then stops.
                // While bProfileBeingRetrieved is set, no new scan runs. Once the callback stores
                // the profile and clears the flag, a later scan moves on to the next slot.
                if (Swarm.bGamerServicesCreated && !bProfileBeingRetrieved)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        SignedInGamer oGamer = GetGamerByIndex((PlayerIndex)i);
                        if (mGamerProfileByIndex[i] == null && oGamer != null)
                        {
                            bProfileBeingRetrieved = true;
                            // The gamer is passed as the async state, and the callback takes both
                            // the slot index and the EndGetProfile call from that object, so the
                            // result is stored under the gamer's own PlayerIndex.
                            oGamer.BeginGetProfile(delegate(System.IAsyncResult result)
                            {
                                mGamerProfileByIndex[(int)(result.AsyncState as SignedInGamer).PlayerIndex] = (result.AsyncState as SignedInGamer).EndGetProfile(result);
                                bProfileBeingRetrieved = false;
                            }, oGamer);

                            // Leaving the loop here keeps at most one request started per scan;
                            // later pads wait until the flag is cleared.
                            break;
                        }
                        else if (mGamerProfileByIndex[i] != null && oGamer == null)
                        {
                            // A slot whose gamer has signed out loses its cached profile, so the
                            // icon disappears and a fresh profile is fetched if someone signs in
                            // on that pad.
                            mGamerProfileByIndex[i] = null;
                        }
                    }
                }

                // The icon comes from the profile cached under the player's pad index and stays
                // hidden until that profile has arrived.
                if (mGamerProfileByIndex[(int)GameGlobals.Globals.mPlayer.mPlayerIndex] != null)
                {
                    mLblGamerIcon.BackTexture = mGamerProfileByIndex[(int)GameGlobals.Globals.mPlayer.mPlayerIndex].GamerPicture;
                    mLblGamerIcon.IsVisible = true;
                }
                else
                {
                    mLblGamerIcon.IsVisible = false;
                }

                if (GameGlobals.Globals.mPlayer2 != null)
                {
                    if (mGamerProfileByIndex[(int)GameGlobals.Globals.mPlayer2.mPlayerIndex] != null)
                    {
                        mLblGamerIcon2.BackTexture = mGamerProfileByIndex[(int)GameGlobals.Globals.mPlayer2.mPlayerIndex].GamerPicture;
                        mLblGamerIcon2.IsVisible = true;
                    }
                    else
                    {
                        mLblGamerIcon2.IsVisible = false;
                    }
                }

                // The label text is written only when it differs from the selected special's name.
                // A special other than these three leaves the label showing its last text.
                if (GameGlobals.Globals.mPlayer.mSelectedSpecial == GameGlobals.PlayerSpecial.KillAllEnemies && mLblSpecialText.Text != "Nuke")
                {
                    mLblSpecialText.Text = "Nuke";
                }
                else if (GameGlobals.Globals.mPlayer.mSelectedSpecial == GameGlobals.PlayerSpecial.RegenAllTowers && mLblSpecialText.Text != "Repair")
                {
                    mLblSpecialText.Text = "Repair";
                }
                else if (GameGlobals.Globals.mPlayer.mSelectedSpecial == GameGlobals.PlayerSpecial.ShieldAll && mLblSpecialText.Text != "Shield")
                {
                    mLblSpecialText.Text = "Shield";
                }

                // Player 2's special label follows the same rule, and is checked only once that
                // player exists.
                if (GameGlobals.Globals.mPlayer2 != null)
                {
                    if (GameGlobals.Globals.mPlayer2.mSelectedSpecial == GameGlobals.PlayerSpecial.KillAllEnemies && mLblSpecial2Text.Text != "Nuke")
                    {
                        mLblSpecial2Text.Text = "Nuke";
                    }
                    else if (GameGlobals.Globals.mPlayer2.mSelectedSpecial == GameGlobals.PlayerSpecial.RegenAllTowers && mLblSpecial2Text.Text != "Repair")
                    {
                        mLblSpecial2Text.Text = "Repair";
                    }
                    else if (GameGlobals.Globals.mPlayer2.mSelectedSpecial == GameGlobals.PlayerSpecial.ShieldAll && mLblSpecial2Text.Text != "Shield")
                    {
                        mLblSpecial2Text.Text = "Shield";
                    }
                }
                #region Update HUD

                // The HUD is updated only inside the gate, so it freezes while paused or during
                // pop-ups.
                mHUD.Update(gameTime);

                #endregion

                #region Update Feedback Text

                // Feedback text is held still at full alpha for 0.75 s, then drifts up 50 units
                // per second while fading over the next 0.75 s. For example, at 1.125 s alpha is 1
                // - clamp(0.375 / 0.75) = 0.5; from 1.5 s alpha is 0, this block stops running,
                // and the text stays put until it is reset.
                if (mPlayer1FeedBackTextAlpha > 0)
                {
                    mPlayer1FeedBackTextTimeDisplayed += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (mPlayer1FeedBackTextTimeDisplayed > 0.75f)
                    {
                        mPlayer1FeedBackTextLocation.Y -= 50.0f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        mPlayer1FeedBackTextAlpha = 1.0f - MathHelper.Clamp((mPlayer1FeedBackTextTimeDisplayed - 0.75f) / 0.75f, 0, 1);
                    }
                }

                // Player 2's feedback text follows the same hold, drift and fade timing as player
                // 1's, using its own timer and location.
                if (mPlayer2FeedBackTextAlpha > 0)
                {
                    mPlayer2FeedBackTextTimeDisplayed += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (mPlayer2FeedBackTextTimeDisplayed > 0.75f)
                    {
                        mPlayer2FeedBackTextLocation.Y -= 50.0f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        mPlayer2FeedBackTextAlpha = 1.0f - MathHelper.Clamp((mPlayer2FeedBackTextTimeDisplayed - 0.75f) / 0.75f, 0, 1);
                    }
                }

                // Each failed energy use is reported once: both flags are consumed here. The
                // message is placed 100 units above the player's screen location and its timer
                // restarts at zero, so a new attempt restarts the hold-then-fade cycle even if an
                // older message is still fading.
                if (GameGlobals.Globals.mPlayer.bSpecialJustUsedWithoutEnoughEnergy || GameGlobals.Globals.mPlayer.bShieldJustUsedWithoutEnoughEnergy)
                {
                    GameGlobals.Globals.mPlayer.bSpecialJustUsedWithoutEnoughEnergy = false;
                    GameGlobals.Globals.mPlayer.bShieldJustUsedWithoutEnoughEnergy = false;
                    mPlayer1FeedbackText = "Not Enough Energy";
                    mPlayer1FeedBackTextAlpha = 1.0f;
                    mPlayer1FeedBackTextColor = Color.Red;
                    mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 100.0f);
                    mPlayer1FeedBackTextTimeDisplayed = 0.0f;

                    // The buzz plays once per consumed failure, not once per frame.
                    GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                }

                if (GameGlobals.Globals.mPlayer2 != null)
                {
                    // Player 2's failure flags are consumed the same way and place the message
                    // over player 2.
                    if (GameGlobals.Globals.mPlayer2.bSpecialJustUsedWithoutEnoughEnergy || GameGlobals.Globals.mPlayer2.bShieldJustUsedWithoutEnoughEnergy)
                    {
                        GameGlobals.Globals.mPlayer2.bSpecialJustUsedWithoutEnoughEnergy = false;
                        GameGlobals.Globals.mPlayer2.bShieldJustUsedWithoutEnoughEnergy = false;
                        mPlayer2FeedbackText = "Not Enough Energy";
                        mPlayer2FeedBackTextAlpha = 1.0f;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 100.0f);
                        mPlayer2FeedBackTextTimeDisplayed = 0.0f;

                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                    }
                }

                #endregion

                #region Handle Starting New Waves

                // Waves, drop-in and most gameplay run only in the playing and between-waves
                // states. mTimeSinceNewGameStarted keeps counting on from the intro phase.
                if (mCurrentScreenGameState == GameGlobals.GameStateOld.PlayingMainGame || mCurrentScreenGameState == GameGlobals.GameStateOld.InBetweenWaves)
                {
                    mTimeSinceNewGameStarted += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // Wave generation is spread over frames: ContinueWaveGeneration is called once
                    // per frame while it is active and returns null until a wave is finished. Each
                    // finished wave is queued in mFutureWaves.
                    if (mWaveGenerator.bWaveGenerationActive)
                    {
                        EnemyWave oNewWave = mWaveGenerator.ContinueWaveGeneration();
                        if (oNewWave != null)
                        {
                            EnemyManager.mFutureWaves.Enqueue(oNewWave);
                        }
                    }

                    // The just-set flag is cleared here so each new current wave is handled once.
                    // Generation of the following wave starts only when the queue is empty and no
                    // generation is running. For example, with wave 3 just set and an empty queue,
                    // wave 4 starts generating.
                    if (EnemyManager.bCurrentWaveJustSet)
                    {
                        EnemyManager.bCurrentWaveJustSet = false;

                        if (EnemyManager.mFutureWaves.Count == 0 && !mWaveGenerator.bWaveGenerationActive)
                        {
                            mWaveGenerator.StartWaveGeneration(EnemyManager.WaveNumber + 1);
                        }
                    }

                    // A second player can join at any time during play by pressing Start on a pad
                    // other than player 1's, but only while no player 2 exists. Once joined, this
                    // branch is never taken again this game.
                    if (GameGlobals.Globals.mPlayer2 == null && ((GameGlobals.Globals.mPlayer.mPlayerIndex != PlayerIndex.One && SensorXNAGamePad.WasStartJustPressed(PlayerIndex.One)) ||
                        (GameGlobals.Globals.mPlayer.mPlayerIndex != PlayerIndex.Two && SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Two)) ||
                        (GameGlobals.Globals.mPlayer.mPlayerIndex != PlayerIndex.Three && SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Three)) ||
                        (GameGlobals.Globals.mPlayer.mPlayerIndex != PlayerIndex.Four && SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Four))))
                    {
                        // The pad is chosen by re-testing Two, Three and Four in order, so the
                        // highest-numbered pad that pressed Start this frame wins, with One as the
                        // default. For example, with player 1 on Two and Start pressed on Three,
                        // player 2 gets Three; with Start pressed only on One, it stays One.
                        PlayerIndex eNewPlayer2Index = PlayerIndex.One;
                        if (SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Two))
                        {
                            eNewPlayer2Index = PlayerIndex.Two;
                        }
                        if (SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Three))
                        {
                            eNewPlayer2Index = PlayerIndex.Three;
                        }
                        if (SensorXNAGamePad.WasStartJustPressed(PlayerIndex.Four))
                        {
                            eNewPlayer2Index = PlayerIndex.Four;
                        }

                        // The new player starts alive with player 1's maximum health as both its
                        // maximum and its current health, no energy, and the same projectile
                        // damage on both guns.
                        GameGlobals.Globals.mPlayer2 = new Player(eNewPlayer2Index);
                        GameGlobals.Globals.mPlayer2.LoadContent();
                        GameGlobals.Globals.mPlayer2.bIsAlive = true;
                        GameGlobals.Globals.mPlayer2.mMaxHealth = GameGlobals.Globals.mPlayer.mMaxHealth;
                        GameGlobals.Globals.mPlayer2.Health = GameGlobals.Globals.mPlayer.mMaxHealth;
                        GameGlobals.Globals.mPlayer2.mEnergy = 0.0f;
                        GameGlobals.Globals.mPlayer2.mPosition.X = 0;

                        GameGlobals.Globals.mPlayer2.mLeftGun.mProjectileDamage = GameGlobals.Globals.mPlayer.mLeftGun.mProjectileDamage;
                        GameGlobals.Globals.mPlayer2.mRightGun.mProjectileDamage = GameGlobals.Globals.mPlayer.mRightGun.mProjectileDamage;

                        // Player 2's radial menus already exist and are pointed at the new player
                        // here.
                        mTier1RadialMenu2.ParentObject = GameGlobals.Globals.mPlayer2;
                        mTier2RadialMenu2.ParentObject = GameGlobals.Globals.mPlayer2;

                        // The whole of player 1's position is copied, then only X is replaced with
                        // the second factory's X, so player 2 appears at player 1's other
                        // coordinates but above factory 1. This requires at least two factories.
                        GameGlobals.Globals.mPlayer2.mPosition = GameGlobals.Globals.mPlayer.mPosition;
                        GameGlobals.Globals.mPlayer2.mPosition.X = GameGlobals.Globals.mFactories[1].mPosition.X;

                        // Player 2's HUD controls are added and set fully transparent, along with
                        // both player 2 tracking bars, so the branch below can fade them in over
                        // one second.
                        mHUD.AddChildControl(mLblSpecial2);
                        mHUD.AddChildControl(mLblSpecial2Text);
                        mHUD.AddChildControl(mLblGamerIcon2);
                        mHUD.AddChildControl(mLblResources2);
                        mHUD.AddChildControl(mLblResourcesTitle2);

                        mLblSpecial2.Opacity = 0.0f;
                        mLblSpecial2Text.Opacity = 0.0f;
                        mLblGamerIcon2.Opacity = 0.0f;
                        mLblResources2.Opacity = 0.0f;
                        mLblResourcesTitle2.Opacity = 0.0f;
                        mPlayer2HealthTrackingBar.Opacity = 0.0f;
                        mPlayer2EnergyTrackingBar.Opacity = 0.0f;

                        // The resource titles are renamed so the two players' counters can be told
                        // apart.
                        mLblResourcesTitle.Text = "P1 Resources";
                        mLblResourcesTitle2.Text = "P2 Resources";

                        // The score and enemy labels will slide left by 150 and 300 units. For
                        // example, a score label at X 900 gets a target of 750. The start and
                        // target values are saved here for the slide below.
                        nScoreLabelStartX = mLblScore.Location.X;
                        nEnemiesLabelStartX = mLblEnemies.Location.X;

                        nScoreLabelTargetX = mLblScore.Location.X - 150;
                        nEnemiesLabelTargetX = mLblEnemies.Location.X - 300;

                        // The join is marked with a shockwave at player 2's screen position and
                        // full-strength vibration on both players' pads.
                        Vector2 vPlayer2ScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mPlayer2.mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vPlayer2ScreenLocation, GameGlobals.Globals.mPlayer2, 1.0f, 1.0f, new Color(25, 25, 160));

                        SensorXNAGamePad.SetVibration(GameGlobals.Globals.mPlayer.mPlayerIndex, 1.0f, 1.0f, 1.0f);
                        SensorXNAGamePad.SetVibration(GameGlobals.Globals.mPlayer2.mPlayerIndex, 1.0f, 1.0f, 1.0f);
                    }
                    else if (GameGlobals.Globals.mPlayer2 != null && fTimeSincePlayer2Spawned < 1.0f)
                    {
                        // The join animation runs on the frames after joining until one second has
                        // built up. fTimeSincePlayer2Spawned is not reset in this method, so the
                        // animation happens once.
                        fTimeSincePlayer2Spawned += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (fTimeSincePlayer2Spawned < 1.0f)
                        {
                            // fPercent is elapsed time over one second. Lerping from the target
                            // toward the start by 1 - fPercent moves each label from start to
                            // target. For example, at 0.25 s the score X is lerp(750, 900, 0.75) =
                            // 862.5, which the int cast truncates to 862.
                            float fPercent = fTimeSincePlayer2Spawned / 1.0f;

                            mLblSpecial2.Opacity = fPercent;
                            mLblSpecial2Text.Opacity = fPercent;
                            mLblGamerIcon2.Opacity = fPercent;
                            mLblResources2.Opacity = fPercent;
                            mLblResourcesTitle2.Opacity = fPercent;
                            mPlayer2HealthTrackingBar.Opacity = fPercent;
                            mPlayer2EnergyTrackingBar.Opacity = fPercent;

                            mLblEnemies.Location = new Point((int)MathHelper.Lerp(nEnemiesLabelTargetX, nEnemiesLabelStartX, 1.0f - fPercent), mLblEnemies.Location.Y);
                            mLblEnemiesTitle.Location = new Point((int)MathHelper.Lerp(nEnemiesLabelTargetX, nEnemiesLabelStartX, 1.0f - fPercent), mLblEnemiesTitle.Location.Y);

                            mLblScore.Location = new Point((int)MathHelper.Lerp(nScoreLabelTargetX, nScoreLabelStartX, 1.0f - fPercent), mLblScore.Location.Y);
                            mLblScoreTitle.Location = new Point((int)MathHelper.Lerp(nScoreLabelTargetX, nScoreLabelStartX, 1.0f - fPercent), mLblScoreTitle.Location.Y);
                        }
                        else
                        {
                            // The frame that crosses one second snaps every opacity to exactly 1
                            // and every label to its target, so truncation or a long frame cannot
                            // leave the slide short of its end.
                            mLblSpecial2.Opacity = 1.0f;
                            mLblSpecial2Text.Opacity = 1.0f;
                            mLblGamerIcon2.Opacity = 1.0f;
                            mLblResources2.Opacity = 1.0f;
                            mLblResourcesTitle2.Opacity = 1.0f;
                            mPlayer2HealthTrackingBar.Opacity = 1.0f;
                            mPlayer2EnergyTrackingBar.Opacity = 1.0f;

                            mLblEnemies.Location = new Point(nEnemiesLabelTargetX, mLblEnemies.Location.Y);
                            mLblEnemiesTitle.Location = new Point(nEnemiesLabelTargetX, mLblEnemiesTitle.Location.Y);

                            mLblScore.Location = new Point(nScoreLabelTargetX, mLblScore.Location.Y);
                            mLblScoreTitle.Location = new Point(nScoreLabelTargetX, mLblScoreTitle.Location.Y);
                        }
                    }

                    // The wave labels are visible only between waves. Their text is rebuilt each
                    // frame from EnemyManager.WaveNumber.
                    if (mCurrentScreenGameState == GameGlobals.GameStateOld.InBetweenWaves)
                    {
                        mLblStartsIn.IsVisible = true;
                        mLblWaveNumber.IsVisible = true;

                        mLblWaveNumber.Text = "Wave " + EnemyManager.WaveNumber;
                    }
                    else
                    {
                        mLblStartsIn.IsVisible = false;
                        mLblWaveNumber.IsVisible = false;
                    }

                    #endregion

                    #region Update Player Input & Radial Menus

                    // The dead-player check and the affordability check below read these menus
                    // without a null test, so they must already exist by the time play starts.
                    if (mTier1RadialMenu != null)
                    {
                        mTier1RadialMenu.Update(gameTime);
                    }

                    if (mTier2RadialMenu != null)
                    {
                        mTier2RadialMenu.Update(gameTime);
                    }

                    // A dead player cannot keep a menu up: any opened or opening menu is closed.
                    // Once both menus report closed, input is handed back to the player below.
                    if (GameGlobals.Globals.mPlayer.bIsAlive == false)
                    {
                        if (mTier1RadialMenu.IsOpened || mTier1RadialMenu.IsOpening)
                        {
                            mTier1RadialMenu.Close();
                        }

                        if (mTier2RadialMenu.IsOpened || mTier2RadialMenu.IsOpening)
                        {
                            mTier2RadialMenu.Close();
                        }
                    }

                    // Player 2's menus are updated, and closed on death, the same way, and only
                    // once that player has joined.
                    if (GameGlobals.Globals.mPlayer2 != null)
                    {
                        if (mTier1RadialMenu2 != null)
                        {
                            mTier1RadialMenu2.Update(gameTime);
                        }

                        if (mTier2RadialMenu2 != null)
                        {
                            mTier2RadialMenu2.Update(gameTime);
                        }

                        if (GameGlobals.Globals.mPlayer2.bIsAlive == false)
                        {
                            if (mTier1RadialMenu2.IsOpened || mTier1RadialMenu2.IsOpening)
                            {
                                mTier1RadialMenu2.Close();
                            }

                            if (mTier2RadialMenu2.IsOpened || mTier2RadialMenu2.IsOpening)
                            {
                                mTier2RadialMenu2.Close();
                            }
                        }
                    }

                    // Input is processed after the menus have updated, so this frame's menu state
                    // decides what the input does.
                    ProcessInput(gameTime);

                    #endregion

                    #region Check For Wave Demo Ending

                    // In trial mode, reaching wave 6 ends play. Showing the pop-up closes the main
                    // gate from the next frame, so this check is not reached again while the
                    // pop-up is visible. The button text offered depends on whether player 1's
                    // gamer may purchase content.
                    if (Guide.IsTrialMode && EnemyManager.WaveNumber >= 6)
                    {
                        SignedInGamer oGamer = GetGamerByIndex(GameGlobals.Globals.mPlayer1Index);
                        if (oGamer != null && oGamer.Privileges.AllowPurchaseContent)
                        {
                            mUnlockRestartPopUp.Show("Trial Expired", "You can only play through the first 5 waves in the trial of Endless Swarm.  Would you like to unlock the full game and keep playing?", "\u0080 Restart     \u007F Unlock");
                        }
                        else
                        {
                            mUnlockRestartPopUp.Show("Trial Expired", "You can only play through the first 5 waves in the trial of Endless Swarm.  Would you like to play again?", "\u0080 Exit to Menu   \u007F Restart");
                        }
                    }

                    #endregion

                    #region Check For Game Over

                    // Two ways to end. First, everyone is gone: player 1 is dead, player 2 is
                    // absent or dead, both factories are dead, and every dead player has been dead
                    // more than 2 s. Second, the waves are exhausted: nothing is queued, no
                    // enemies remain, there is no current wave, and more than 3 s have passed
                    // since the last wave change.
                    if ((GameGlobals.Globals.mPlayer.bIsAlive == false && (GameGlobals.Globals.mPlayer2 == null || GameGlobals.Globals.mPlayer2.bIsAlive == false) && GameGlobals.Globals.mFactories[0].bIsAlive == false && GameGlobals.Globals.mFactories[1].bIsAlive == false && GameGlobals.Globals.mPlayer.mTimeSinceDeath > 2.0f && (GameGlobals.Globals.mPlayer2 == null || GameGlobals.Globals.mPlayer2.mTimeSinceDeath > 2.0f)) || (EnemyManager.mFutureWaves.Count == 0 && EnemyManager.mEnemyShips.Count == 0 && EnemyManager.CurrentWave == null && EnemyManager.mTimeSinceWaveChange > 3.0f))
                    {
                        // Setting both the screen's and the global state to GameOver closes the
                        // main gate from the next frame and sends the GUI section to game-over
                        // handling. Every game-over fader starts fading in.
                        mCurrentScreenGameState = GameGlobals.Globals.mCurrentGameState = GameGlobals.GameStateOld.GameOver;
                        for (int i = 0; i < mGameOverFaders.Count; i++)
                        {
                            ControlFader oFader = mGameOverFaders[i];
                            oFader.FadeIn();
                        }

                        // The score table is created here if none was loaded, so the rank lookup
                        // below always has a table.
                        if (GameGlobals.Globals.mHighScores == null)
                        {
                            GameGlobals.Globals.mHighScores = new HighScores();
                        }

                        // A rank of -1 means no place in the table, and trial games are forced to
                        // -1 so they never record a score. Any other rank is incremented for
                        // display, so a lookup result of 0 shows as 1.
                        int nScoreRank = GameGlobals.Globals.mHighScores.GetScoreRank((int)GameGlobals.Globals.mScore);
                        if (Guide.IsTrialMode)
                        {
                            nScoreRank = -1;
                        }

                        if (nScoreRank != -1)
                        {
                            nScoreRank++;

                            //GameOver
                            mLblGameOver_Back.Hide();
                            mLblGameOver_MainMenu.Hide();
                            mLblGameOver_RestartGame.Hide();
                            mLblGameOver_Start.Hide();
                            mCtrlGameOver_MenuButton.Hide();
                            mCtrlGameOver_RestartButton.Hide();

                            // On a qualifying score, the game-over navigation is hidden and the
                            // letter-entry controls and high-score labels are shown in its place.
                            mCtrlAcceptLetterButton.Show();
                            mCtrlAcceptNameButton.Show();
                            mCtrlBackspaceButton.Show();
                            mCtrlChangeLetterButton.Show();
                            mLblAcceptLetter.Show();
                            mLblAcceptName.Show();
                            mLblBackspace.Show();
                            mLblChangeLetter.Show();

                            //HighScore
                            mLblTryAgain.Hide();
                            mLblHighScoreAchievement.Show();
                            mLblHighScoreEnterName.Show();
                            mLblHighScoreRank.Show();
                            mTxtHighScoreName.Show();

                            // The displayed rank is the incremented, 1-based value.
                            mLblHighScoreRank.Text = nScoreRank.ToString();

                            // When gamer services are running and player 1 is signed in, the name
                            // is filled in automatically from the gamertag, cut to MaxChars. With
                            // a signed-in player 2, it becomes player 1's tag cut to 5 characters,
                            // a dash, then player 2's tag cut to whatever space is left. For
                            // example, with MaxChars 10, a 9-letter tag gives "ABCDE-" and a
                            // second tag keeps only its first 4 letters.
                            if (Swarm.bGamerServicesCreated && GetGamerByIndex(GameGlobals.Globals.mPlayer.mPlayerIndex) != null)
                            {
                                SignedInGamer oGamer = GetGamerByIndex(GameGlobals.Globals.mPlayer.mPlayerIndex);
                                mTxtHighScoreName.Text = oGamer.Gamertag;
                                if (mTxtHighScoreName.Text.Length > mTxtHighScoreName.MaxChars)
                                {
                                    mTxtHighScoreName.Text = mTxtHighScoreName.Text.Substring(0, mTxtHighScoreName.MaxChars);
                                }
                                if (GameGlobals.Globals.mPlayer2 != null)
                                {
                                    SignedInGamer oGamer2 = GetGamerByIndex(GameGlobals.Globals.mPlayer2.mPlayerIndex);
                                    if (oGamer2 != null)
                                    {
                                        if (mTxtHighScoreName.Text.Length > 5)
                                        {
                                            mTxtHighScoreName.Text = mTxtHighScoreName.Text.Substring(0, 5);
                                        }
                                        mTxtHighScoreName.Text += "-";

                                        int nCharsLeft = mTxtHighScoreName.MaxChars - mTxtHighScoreName.Text.Length;
                                        if (oGamer2.Gamertag.Length <= nCharsLeft)
                                        {
                                            mTxtHighScoreName.Text += oGamer2.Gamertag;
                                        }
                                        else
                                        {
                                            mTxtHighScoreName.Text += oGamer2.Gamertag.Substring(0, nCharsLeft);
                                        }
                                    }
                                }

                                // The auto-built name is recorded straight away. The text box is
                                // then locked against focus and editing, and the entry prompts are
                                // faded out while the game-over navigation fades in.
                                GameGlobals.Globals.mHighScores.AddScore((int)GameGlobals.Globals.mScore, mTxtHighScoreName.Text);

                                // The box is locked so that the game-over frame cannot route input
                                // into a name that has already been saved.
                                mTxtHighScoreName.IsFocusable = false;
                                mTxtHighScoreName.IsFocused = false;
                                mTxtHighScoreName.IsEditing = false;
                                mLblHighScoreEnterName.Text = "";

                                (mLblAcceptLetter.ControlAnimator as ControlFader).FadeOut();
                                (mLblAcceptName.ControlAnimator as ControlFader).FadeOut();
                                (mLblBackspace.ControlAnimator as ControlFader).FadeOut();
                                (mLblChangeLetter.ControlAnimator as ControlFader).FadeOut();
                                (mCtrlAcceptLetterButton.ControlAnimator as ControlFader).FadeOut();
                                (mCtrlAcceptNameButton.ControlAnimator as ControlFader).FadeOut();
                                (mCtrlBackspaceButton.ControlAnimator as ControlFader).FadeOut();
                                (mCtrlChangeLetterButton.ControlAnimator as ControlFader).FadeOut();

                                mLblGameOver_Back.Show();
                                (mLblGameOver_Back.ControlAnimator as ControlFader).FadeIn();
                                mLblGameOver_MainMenu.Show();
                                (mLblGameOver_MainMenu.ControlAnimator as ControlFader).FadeIn();
                                mLblGameOver_RestartGame.Show();
                                (mLblGameOver_RestartGame.ControlAnimator as ControlFader).FadeIn();
                                mLblGameOver_Start.Show();
                                (mLblGameOver_Start.ControlAnimator as ControlFader).FadeIn();
                                mCtrlGameOver_MenuButton.Show();
                                (mCtrlGameOver_MenuButton.ControlAnimator as ControlFader).FadeIn();
                                mCtrlGameOver_RestartButton.Show();
                                (mCtrlGameOver_RestartButton.ControlAnimator as ControlFader).FadeIn();
                            }
                            else
                            {
                                // Without a gamertag, the box starts empty and in editing mode.
                                // Typing is then handled each frame by the game-over frame in the
                                // GUI section, which records the score once editing ends.
                                mTxtHighScoreName.Text = "";
                                mTxtHighScoreName.IsFocusable = true;
                                // Through the frame, so its input reaches the box again after an
                                // earlier entry left the frame with nothing focused.
                                mFrmGameOverFrame.FocusControl(mTxtHighScoreName);
                                mTxtHighScoreName.IsEditing = true;

                                // The prompt text is cleared on the automatic path and set here
                                // only when the player has to type a name.
                                mLblHighScoreEnterName.Text = "Please enter your name...";
                            }

                            // The score label is shown for both qualifying paths: the automatic
                            // name and the typed name.
                            mLblHighScoreScore.Show();
                            mLblHighScoreScore.Text = GameGlobals.Globals.mScore.ToString();
                        }
                        else
                        {
                            //GameOver
                            mLblGameOver_Back.Show();
                            // A score that does not qualify, or any trial score, goes straight to
                            // the game-over navigation with every entry control hidden.
                            mLblGameOver_MainMenu.Show();
                            mLblGameOver_RestartGame.Show();
                            mLblGameOver_Start.Show();
                            mCtrlGameOver_MenuButton.Show();
                            mCtrlGameOver_RestartButton.Show();

                            mCtrlAcceptLetterButton.Hide();
                            mCtrlAcceptNameButton.Hide();
                            mCtrlBackspaceButton.Hide();
                            mCtrlChangeLetterButton.Hide();
                            mLblAcceptLetter.Hide();
                            mLblAcceptName.Hide();
                            mLblBackspace.Hide();
                            mLblChangeLetter.Hide();

                            //HighScore
                            mLblTryAgain.Show();
                            mLblHighScoreRank.Hide();
                            mLblHighScoreScore.Hide();
                            mTxtHighScoreName.Hide();
                            mLblHighScoreAchievement.Hide();
                            mLblHighScoreEnterName.Hide();

                            // The box stays unfocusable so that input cannot reach the hidden name
                            // field.
                            mTxtHighScoreName.IsFocusable = false;

                            // The try-again text tells trial players why no score was kept.
                            if (Guide.IsTrialMode)
                            {
                                mLblTryAgain.Text = "Scores not saved in trial";
                            }
                            else
                            {
                                mLblTryAgain.Text = "Try Again";
                            }
                        }

                        // This is the second half of the end condition. When the waves are
                        // exhausted, "You Won!" is shown even if everyone is also dead.
                        if (EnemyManager.mFutureWaves.Count == 0 && EnemyManager.mEnemyShips.Count == 0 && EnemyManager.CurrentWave == null && EnemyManager.mTimeSinceWaveChange > 3.0f)
                        {
                            mLblGameOver.Text = "You Won!";
                        }
                        else
                        {
                            mLblGameOver.Text = "Game Over";
                        }

                        // The rank is asked for again here, after any automatic AddScore above.
                        // The save request is raised for any qualifying full-game score; on the
                        // typed-name path, it is raised again once the name is accepted.
                        if (Guide.IsTrialMode == false && GameGlobals.Globals.mHighScores.GetScoreRank((int)GameGlobals.Globals.mScore) != -1)
                        {
                            bHighScoresSaveNeeded = true;
                        }
                    }

                    #endregion

                    #region Update PlayerObjects List

                    // The list is rebuilt from scratch every frame: living players first, then the
                    // special shield while it is collideable, then living towers, then living
                    // factories. Anything that died drops out on the next rebuild.
                    GameGlobals.Globals.mPlayerObjects.Clear();

                    if (GameGlobals.Globals.mPlayer != null && GameGlobals.Globals.mPlayer.bIsAlive)
                    {
                        GameGlobals.Globals.mPlayerObjects.Add(GameGlobals.Globals.mPlayer);
                    }

                    if (GameGlobals.Globals.mPlayer2 != null && GameGlobals.Globals.mPlayer2.bIsAlive)
                    {
                        GameGlobals.Globals.mPlayerObjects.Add(GameGlobals.Globals.mPlayer2);
                    }

                    if (GameGlobals.Globals.mSpecialShieldObject.bIsCollideable)
                    {
                        GameGlobals.Globals.mPlayerObjects.Add(GameGlobals.Globals.mSpecialShieldObject);
                    }

                    for (int i = 0; i < GameGlobals.Globals.mTowers.Length; i++)
                    {
                        if (GameGlobals.Globals.mTowers[i] != null && GameGlobals.Globals.mTowers[i].bIsAlive)
                        {
                            GameGlobals.Globals.mPlayerObjects.Add(GameGlobals.Globals.mTowers[i]);
                        }
                    }

                    for (int i = 0; i < GameGlobals.Globals.mFactories.Length; i++)
                    {
                        if (GameGlobals.Globals.mFactories[i] != null && GameGlobals.Globals.mFactories[i].bIsAlive)
                        {
                            GameGlobals.Globals.mPlayerObjects.Add(GameGlobals.Globals.mFactories[i]);
                        }
                    }

                    #endregion

                    #region Update Radial Menu Buttons To Show Affordability

                    // Selected menu items are coloured by whether they can be bought now.
                    // Resources must be at least the cost, and the current wave must
                    // reach the item's required wave.
                    if (mTier1RadialMenu.IsOpened && mTier1RadialMenu.SelectedIndex != -1)
                    {
                        // The colour is written to the element at the selected index, so only the
                        // item under the cursor is recoloured.
                        RadialMenu.RadialMenuElement uiMenuElement = mTier1RadialMenu.MenuElements[mTier1RadialMenu.SelectedIndex];

                        //Check cost and wave number
                        float fCost = 0;
                        int nRequiredWave = 0;
                        // Tier 1 prices by selected index: 4 costs 100 from wave 1, 3 costs 140
                        // from wave 2, 2 costs 180 from wave 3, 1 costs 220 from wave 4, and 0 is
                        // free from wave 5 in the full game. Any other index keeps cost 0 and wave
                        // 0, so it always shows as affordable.
                        if (mTier1RadialMenu.SelectedIndex == 4)
                        {
                            fCost = 100.0f;
                            nRequiredWave = 1;
                        }
                        else if (mTier1RadialMenu.SelectedIndex == 3)
                        {
                            fCost = 140.0f;
                            nRequiredWave = 2;
                        }
                        else if (mTier1RadialMenu.SelectedIndex == 2)
                        {
                            fCost = 180.0f;
                            nRequiredWave = 3;
                        }
                        else if (mTier1RadialMenu.SelectedIndex == 1)
                        {
                            fCost = 220.0f;
                            nRequiredWave = 4;
                        }
                        else if (mTier1RadialMenu.SelectedIndex == 0)
                        {
                            // In trial mode, index 0 costs infinity, so no amount of resources
                            // makes it show as affordable.
                            if (Guide.IsTrialMode)
                            {
                                fCost = float.PositiveInfinity;
                            }
                            else
                            {
                                fCost = 0.0f;
                            }
                            nRequiredWave = 5;
                        }

                        // Player 1's resources must cover the cost. The wave requirement is waived
                        // for items needing wave 4 or lower when the game was started in trial
                        // mode. For example, index 2 with 200 resources at wave 2 is valid only
                        // under that waiver, since 180 ≤ 200 but 2 < 3.
                        if (fCost <= GameGlobals.Globals.mResources && ((bStartedInTrialMode && nRequiredWave <= 4) || EnemyManager.WaveNumber >= nRequiredWave))
                        {
                            uiMenuElement.mBriefDescriptionColor = GameGlobals.Settings.ValidCostColor;
                        }
                        else
                        {
                            uiMenuElement.mBriefDescriptionColor = GameGlobals.Settings.InvalidCostColor;
                        }
                    }

                    if (mTier2RadialMenu.IsOpened && mTier2RadialMenu.SelectedIndex != -1)
                    {
                        RadialMenu.RadialMenuElement uiMenuElement = mTier2RadialMenu.MenuElements[mTier2RadialMenu.SelectedIndex];

                        //Check cost and wave number
                        float fCost = 0;
                        int nRequiredWave = 0;
                        // Tier 2 prices: 4 costs 300 from wave 5, 3 costs 380 from wave 6, 2 costs
                        // 550 from wave 7, and 1 costs 600 from wave 8. Index 0 costs infinity and
                        // never shows as affordable, and there is no trial waiver. For example,
                        // index 3 at wave 6 with 400 resources is valid, while the same item at
                        // wave 5 is not.
                        if (mTier2RadialMenu.SelectedIndex == 4)
                        {
                            fCost = 300.0f;
                            nRequiredWave = 5;
                        }
                        else if (mTier2RadialMenu.SelectedIndex == 3)
                        {
                            fCost = 380.0f;
                            nRequiredWave = 6;
                        }
                        else if (mTier2RadialMenu.SelectedIndex == 2)
                        {
                            fCost = 550.0f;
                            nRequiredWave = 7;
                        }
                        else if (mTier2RadialMenu.SelectedIndex == 1)
                        {
                            fCost = 600.0f;
                            nRequiredWave = 8;
                        }
                        else if (mTier2RadialMenu.SelectedIndex == 0)
                        {
                            fCost = float.PositiveInfinity;
                        }

                        if (fCost <= GameGlobals.Globals.mResources && EnemyManager.WaveNumber >= nRequiredWave)
                        {
                            uiMenuElement.mBriefDescriptionColor = GameGlobals.Settings.ValidCostColor;
                        }
                        else
                        {
                            uiMenuElement.mBriefDescriptionColor = GameGlobals.Settings.InvalidCostColor;
                        }
                    }

                    // Player 2's menus use the same price tables but are checked against
                    // mResources2.
                    if (GameGlobals.Globals.mPlayer2 != null)
                    {
                        if (mTier1RadialMenu2.IsOpened && mTier1RadialMenu2.SelectedIndex != -1)
                        {
                            RadialMenu.RadialMenuElement uiMenuElement = mTier1RadialMenu2.MenuElements[mTier1RadialMenu2.SelectedIndex];

                            //Check cost and wave number
                            float fCost = 0;
                            int nRequiredWave = 0;
                            if (mTier1RadialMenu2.SelectedIndex == 4)
                            {
                                fCost = 100.0f;
                                nRequiredWave = 1;
                            }
                            else if (mTier1RadialMenu2.SelectedIndex == 3)
                            {
                                fCost = 140.0f;
                                nRequiredWave = 2;
                            }
                            else if (mTier1RadialMenu2.SelectedIndex == 2)
                            {
                                fCost = 180.0f;
                                nRequiredWave = 3;
                            }
                            else if (mTier1RadialMenu2.SelectedIndex == 1)
                            {
                                fCost = 220.0f;
                                nRequiredWave = 4;
                            }
                            else if (mTier1RadialMenu2.SelectedIndex == 0)
                            {
                                if (Guide.IsTrialMode)
                                {
                                    fCost = float.PositiveInfinity;
                                }
                                else
                                {
                                    fCost = 0.0f;
                                }
                                nRequiredWave = 5;
                            }

                            // For player 2, the wave waiver depends on whether the game is in
                            // trial mode at the time of the check.
                            if (fCost <= GameGlobals.Globals.mResources2 && ((Guide.IsTrialMode && nRequiredWave <= 4) || EnemyManager.WaveNumber >= nRequiredWave))
                            {
                                uiMenuElement.mBriefDescriptionColor = GameGlobals.Settings.ValidCostColor;
                            }
                            else
                            {
                                uiMenuElement.mBriefDescriptionColor = GameGlobals.Settings.InvalidCostColor;
                            }
                        }

                        if (mTier2RadialMenu2.IsOpened && mTier2RadialMenu2.SelectedIndex != -1)
                        {
                            RadialMenu.RadialMenuElement uiMenuElement = mTier2RadialMenu2.MenuElements[mTier2RadialMenu2.SelectedIndex];

                            //Check cost and wave number
                            float fCost = 0;
                            int nRequiredWave = 0;
                            if (mTier2RadialMenu2.SelectedIndex == 4)
                            {
                                fCost = 300.0f;
                                nRequiredWave = 5;
                            }
                            else if (mTier2RadialMenu2.SelectedIndex == 3)
                            {
                                fCost = 380.0f;
                                nRequiredWave = 6;
                            }
                            else if (mTier2RadialMenu2.SelectedIndex == 2)
                            {
                                fCost = 550.0f;
                                nRequiredWave = 7;
                            }
                            else if (mTier2RadialMenu2.SelectedIndex == 1)
                            {
                                fCost = 600.0f;
                                nRequiredWave = 8;
                            }
                            else if (mTier2RadialMenu2.SelectedIndex == 0)
                            {
                                fCost = float.PositiveInfinity;
                            }

                            // Player 2's tier 2 check uses the same prices and wave limits as
                            // player 1's, again paid from mResources2.
                            if (fCost <= GameGlobals.Globals.mResources2 && EnemyManager.WaveNumber >= nRequiredWave)
                            {
                                uiMenuElement.mBriefDescriptionColor = GameGlobals.Settings.ValidCostColor;
                            }
                            else
                            {
                                uiMenuElement.mBriefDescriptionColor = GameGlobals.Settings.InvalidCostColor;
                            }
                        }
                    }

                    // A player's own input is switched off whenever either of that player's menus
                    // reports anything other than closed, so stick and button presses steer the
                    // menu instead of the ship.
                    if (mTier1RadialMenu.IsClosed && mTier2RadialMenu.IsClosed)
                    {
                        GameGlobals.Globals.mPlayer.bUpdateInput = true;
                    }
                    else
                    {
                        GameGlobals.Globals.mPlayer.bUpdateInput = false;
                    }

                    if (GameGlobals.Globals.mPlayer2 != null)
                    {
                        if (mTier1RadialMenu2.IsClosed && mTier2RadialMenu2.IsClosed)
                        {
                            GameGlobals.Globals.mPlayer2.bUpdateInput = true;
                        }
                        else
                        {
                            GameGlobals.Globals.mPlayer2.bUpdateInput = false;
                        }
                    }

                    #endregion

                    #region Update All GameObjects

                    // Towers whose slots are not null are updated even if they died this frame;
                    // dead towers are removed only after collisions, further down.
                    for (int i = 0; i < GameGlobals.Globals.mTowers.Length; i++)
                    {
                        TowerBase oTower = GameGlobals.Globals.mTowers[i];
                        if (oTower != null)
                        {
                            oTower.Update(gameTime);
                        }
                    }

                    // Each factory is updated first, then pays out only if it is still alive.
                    // Income is mResourceSpeed times the frame time; with two players, each
                    // receives 75%, for 150% in total. For example, at a speed of 10 and a 0.016 s
                    // frame, a lone player gains 0.16 and each of two players gains 0.12.
                    for (int i = 0; i < GameGlobals.Globals.mFactories.Length; i++)
                    {
                        Factory oFactory = GameGlobals.Globals.mFactories[i];
                        if (oFactory != null)
                        {
                            oFactory.Update(gameTime);

                            if (oFactory.bIsAlive)
                            {
                                //One of two players is gathering resources
                                if (GameGlobals.Globals.mPlayer2 != null)
                                {
                                    GameGlobals.Globals.mResources += oFactory.mResourceSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds * 0.75f;
                                    GameGlobals.Globals.mResources2 += oFactory.mResourceSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds * 0.75f;
                                }
                                else
                                {
                                    GameGlobals.Globals.mResources += oFactory.mResourceSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                                }
                            }
                        }
                    }

                    // Players are updated after towers and factories. Player 1 is updated here
                    // whether alive or not, unlike in the intro branch.
                    GameGlobals.Globals.mPlayer.Update(gameTime);
                    if (GameGlobals.Globals.mPlayer2 != null)
                    {
                        GameGlobals.Globals.mPlayer2.Update(gameTime);
                    }

                    #endregion

                    #region Update Energy Text Position & Alpha

                    // With enough energy for a special, the icon's target alpha pulses between 65%
                    // and 100% of 255 using |sin(3t)| of total game time, so both players' icons
                    // pulse in step. For example, t = 0 gives 165.75, and t = π/6 s gives 255.
                    // Without enough energy the target is 75.
                    if (GameGlobals.Globals.mPlayer.mEnergy >= GameGlobals.Settings.PlayerSpecialEnergyCost)
                    {
                        float fAlphaPercent = 0.65f;
                        float fCycle = (float)System.Math.Abs(System.Math.Sin(LorlaRix.GameCore.mGameTime.TotalGameTime.TotalSeconds * 3.0d));
                        fAlphaPercent += fCycle * 0.35f;

                        mSpecialLabelTargetAlpha = 255.0f * fAlphaPercent;
                    }
                    else
                    {
                        mSpecialLabelTargetAlpha = 75;
                    }

                    // The current alpha moves toward the target at SpecialIconAlphaFadeSpeed per
                    // second and is clamped so it never overshoots, so a jump from 75 to the pulse
                    // range fades in instead of popping.
                    if (mSpecialLabelCurrentAlpha > mSpecialLabelTargetAlpha)
                    {
                        mSpecialLabelCurrentAlpha -= GameGlobals.Settings.SpecialIconAlphaFadeSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (mSpecialLabelCurrentAlpha < mSpecialLabelTargetAlpha)
                        {
                            mSpecialLabelCurrentAlpha = mSpecialLabelTargetAlpha;
                        }
                    }
                    else if (mSpecialLabelCurrentAlpha < mSpecialLabelTargetAlpha)
                    {
                        mSpecialLabelCurrentAlpha += GameGlobals.Settings.SpecialIconAlphaFadeSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (mSpecialLabelCurrentAlpha > mSpecialLabelTargetAlpha)
                        {
                            mSpecialLabelCurrentAlpha = mSpecialLabelTargetAlpha;
                        }
                    }

                    // Exactly 255 uses plain white. Any other value uses white with the alpha cast
                    // to a byte, which truncates, so 165.75 becomes 165. The target stays between
                    // 75 and 255, so a current value within that range never wraps.
                    if (mSpecialLabelCurrentAlpha == 255)
                    {
                        mLblSpecialText.ForeColor = mLblSpecial.BackColor = Color.White;
                    }
                    else
                    {
                        mLblSpecialText.ForeColor = mLblSpecial.BackColor = new Color(255, 255, 255, (byte)mSpecialLabelCurrentAlpha);
                    }

                    if (GameGlobals.Globals.mPlayer2 != null)
                    {
                        // Player 2's icon pulses from the same clock, so both icons stay in phase,
                        // but its alpha is eased separately.
                        if (GameGlobals.Globals.mPlayer2.mEnergy >= GameGlobals.Settings.PlayerSpecialEnergyCost)
                        {
                            float fAlphaPercent = 0.65f;
                            float fCycle = (float)System.Math.Abs(System.Math.Sin(LorlaRix.GameCore.mGameTime.TotalGameTime.TotalSeconds * 3.0d));
                            fAlphaPercent += fCycle * 0.35f;

                            mSpecialLabelTargetAlpha2 = 255.0f * fAlphaPercent;
                        }
                        else
                        {
                            mSpecialLabelTargetAlpha2 = 75;
                        }

                        if (mSpecialLabelCurrentAlpha2 > mSpecialLabelTargetAlpha2)
                        {
                            mSpecialLabelCurrentAlpha2 -= GameGlobals.Settings.SpecialIconAlphaFadeSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

                            if (mSpecialLabelCurrentAlpha2 < mSpecialLabelTargetAlpha2)
                            {
                                mSpecialLabelCurrentAlpha2 = mSpecialLabelTargetAlpha2;
                            }
                        }
                        else if (mSpecialLabelCurrentAlpha2 < mSpecialLabelTargetAlpha2)
                        {
                            mSpecialLabelCurrentAlpha2 += GameGlobals.Settings.SpecialIconAlphaFadeSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

                            if (mSpecialLabelCurrentAlpha2 > mSpecialLabelTargetAlpha2)
                            {
                                mSpecialLabelCurrentAlpha2 = mSpecialLabelTargetAlpha2;
                            }
                        }

                        if (mSpecialLabelCurrentAlpha2 == 255)
                        {
                            mLblSpecial2Text.ForeColor = mLblSpecial2.BackColor = Color.White;
                        }
                        else
                        {
                            mLblSpecial2Text.ForeColor = mLblSpecial2.BackColor = new Color(255, 255, 255, (byte)mSpecialLabelCurrentAlpha2);
                        }
                    }

                    #endregion

                    #region Update Gun Previews

                    // Aiming applies only while player 1 has an active build slot that holds a
                    // tower. Starting from the tower's current angle means D-pad and Q/E turns
                    // build up across frames at 1 radian per second.
                    if (GameGlobals.Globals.mActiveBuildSlot != -1 &&
                        GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot] != null)
                    {
                        float fLeftRightBuildRotationRad = GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot].Angle;

                        if (SensorXNAGamePad.CurrentState[(int)GameGlobals.Globals.mPlayer.mPlayerIndex].ThumbSticks.Right.LengthSquared() >= GameGlobals.Settings.TowerAimingThreshold)
                        {
                            // A right stick pushed past the threshold replaces the angle outright,
                            // offset by a quarter turn. D-pad or key turns are still added on top
                            // in the same frame.
                            fLeftRightBuildRotationRad = SensorXNAGamePad.GetAngleOfRightThumbStick(GameGlobals.Globals.mPlayer.mPlayerIndex) - MathHelper.PiOver2;
                        }

                        if (SensorXNAKeyboard.IsKeyDown(Keys.Q) || SensorXNAGamePad.GetCurrentGamePadState(GameGlobals.Globals.mPlayer.mPlayerIndex).DPad.Left == ButtonState.Pressed)
                        {
                            fLeftRightBuildRotationRad += 1.0f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                        if (SensorXNAKeyboard.IsKeyDown(Keys.E) || SensorXNAGamePad.GetCurrentGamePadState(GameGlobals.Globals.mPlayer.mPlayerIndex).DPad.Right == ButtonState.Pressed)
                        {
                            fLeftRightBuildRotationRad -= 1.0f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }

                        // Out-of-range angles snap to the nearer edge by sign. Values between 0
                        // and π become +TowerAimingRange; negative values and values of π or more
                        // become -TowerAimingRange. For example, with a range of 1.2, an angle of
                        // 1.5 becomes 1.2, and angles of -2 and 3.5 both become -1.2.
                        if (fLeftRightBuildRotationRad < -GameGlobals.Settings.TowerAimingRange || fLeftRightBuildRotationRad > GameGlobals.Settings.TowerAimingRange)
                        {
                            if (fLeftRightBuildRotationRad > 0 && fLeftRightBuildRotationRad < System.Math.PI)
                            {
                                fLeftRightBuildRotationRad = GameGlobals.Settings.TowerAimingRange;
                            }
                            else
                            {
                                fLeftRightBuildRotationRad = -GameGlobals.Settings.TowerAimingRange;
                            }
                        }

                        GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot].SetAngle(fLeftRightBuildRotationRad);
                    }

                    // Player 2 aims a separate build slot, mActiveBuildSlot2, using its own pad
                    // only, with no keyboard keys.
                    if (GameGlobals.Globals.mPlayer2 != null && GameGlobals.Globals.mActiveBuildSlot2 != -1 && GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2] != null)
                    {
                        float fLeftRightBuildRotationRad = GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].Angle;

                        if (SensorXNAGamePad.CurrentState[(int)GameGlobals.Globals.mPlayer2.mPlayerIndex].ThumbSticks.Right.LengthSquared() >= GameGlobals.Settings.TowerAimingThreshold)
                        {
                            fLeftRightBuildRotationRad = SensorXNAGamePad.GetAngleOfRightThumbStick(GameGlobals.Globals.mPlayer2.mPlayerIndex) - MathHelper.PiOver2;
                        }

                        if (SensorXNAGamePad.GetCurrentGamePadState(GameGlobals.Globals.mPlayer2.mPlayerIndex).DPad.Left == ButtonState.Pressed)
                        {
                            fLeftRightBuildRotationRad += 1.0f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                        if (SensorXNAGamePad.GetCurrentGamePadState(GameGlobals.Globals.mPlayer2.mPlayerIndex).DPad.Right == ButtonState.Pressed)
                        {
                            fLeftRightBuildRotationRad -= 1.0f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }

                        if (fLeftRightBuildRotationRad < -GameGlobals.Settings.TowerAimingRange || fLeftRightBuildRotationRad > GameGlobals.Settings.TowerAimingRange)
                        {
                            if (fLeftRightBuildRotationRad > 0 && fLeftRightBuildRotationRad < System.Math.PI)
                            {
                                fLeftRightBuildRotationRad = GameGlobals.Settings.TowerAimingRange;
                            }
                            else
                            {
                                fLeftRightBuildRotationRad = -GameGlobals.Settings.TowerAimingRange;
                            }
                        }

                        GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].SetAngle(fLeftRightBuildRotationRad);
                    }

                    #endregion

                    #region Update Particle Systems

                    // The closest-object lookups run after every object has moved this frame;
                    // player 2's runs only once that player has joined.
                    UpdateClosestPlayerObject();
                    if (GameGlobals.Globals.mPlayer2 != null)
                    {
                        UpdateClosestPlayer2Object();
                    }

                    mBridge.Update(gameTime);

                    #endregion
                }
                else if (mCurrentScreenGameState == GameGlobals.GameStateOld.NewGameStarting)
                {
                    // The intro is staged by time since the new game started. Factories appear
                    // after 1.25 s, then slot pairs 0/7, 1/6, 2/5 and 3/4 (with two starting
                    // towers) after 1.75, 2.0, 2.25 and 2.5 s, then the player after 3.25 s, and
                    // play moves to between-waves after 4 s. The chain tests the latest stage
                    // first, so at most one stage runs per frame, and each stage's not-alive test
                    // stops it repeating.
                    mTimeSinceNewGameStarted += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // The tracking bars copy the score label's opacity so they fade in together
                    // with it.
                    mPlayerEnergyTrackingBar.Opacity = mLblScore.Opacity;
                    mPlayerHealthTrackingBar.Opacity = mLblScore.Opacity;
                    mBossHealthTrackingBar.Opacity = mLblScore.Opacity;

                    // The player is only updated once it has been brought to life.
                    if (GameGlobals.Globals.mPlayer.bIsAlive)
                    {
                        GameGlobals.Globals.mPlayer.Update(gameTime);
                    }

                    //Spawn In Extras
                    if (mTimeSinceNewGameStarted > (2.0f + 2.0f))
                    {
                        // Because this test comes first, a frame that jumps past 4 s moves
                        // straight to between-waves, and any stage that has not yet run is
                        // skipped.
                        mCurrentScreenGameState = GameGlobals.Globals.mCurrentGameState = GameGlobals.GameStateOld.InBetweenWaves;
                    }
                    else if (mTimeSinceNewGameStarted > (1.25f + 2.0f) && GameGlobals.Globals.mPlayer.bIsAlive == false)
                    {
                        // The player's arrival gets a shockwave and full-strength vibration, the
                        // strongest of the intro.
                        GameGlobals.Globals.mPlayer.bIsAlive = true;

                        Vector2 vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mPlayer.mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mPlayer, 1.0f, 1.0f, new Color(25, 25, 160));
                        SensorXNAGamePad.SetVibration(GameGlobals.Globals.mPlayer.mPlayerIndex, 1.0f, 1.0f, 1.0f);
                    }
                    else if (mTimeSinceNewGameStarted > (1.0f + 1.5f) && GameGlobals.Globals.mBuildSlots[3].bIsAlive == false && GameGlobals.Globals.mBuildSlots[4].bIsAlive == false)
                    {
                        GameGlobals.Globals.mBuildSlots[3].bIsAlive = true;
                        GameGlobals.Globals.mBuildSlots[4].bIsAlive = true;

                        // The two starting towers go into slots 3 and 4 already fully built, since
                        // their build progress is set to the requirement, and they are owned by
                        // player 1.
                        GameGlobals.Globals.mTowers[3] = new DualMG();
                        GameGlobals.Globals.mTowers[3].LoadContent();
                        GameGlobals.Globals.mTowers[3].mPosition = GameGlobals.Globals.mBuildSlots[3].mPosition;
                        GameGlobals.Globals.mTowers[3].mOwningObject = GameGlobals.Globals.mPlayer;
                        GameGlobals.Globals.mTowers[3].mBuildCurrent = GameGlobals.Globals.mTowers[3].mBuildRequirement;

                        GameGlobals.Globals.mTowers[4] = new DualMG();
                        GameGlobals.Globals.mTowers[4].LoadContent();
                        GameGlobals.Globals.mTowers[4].mPosition = GameGlobals.Globals.mBuildSlots[4].mPosition;
                        GameGlobals.Globals.mTowers[4].mOwningObject = GameGlobals.Globals.mPlayer;
                        GameGlobals.Globals.mTowers[4].mBuildCurrent = GameGlobals.Globals.mTowers[4].mBuildRequirement;

                        Vector2 vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mBuildSlots[3].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mBuildSlots[3], 1.0f, 1.0f, new Color(25, 25, 160));
                        vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mBuildSlots[4].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mBuildSlots[4], 1.0f, 1.0f, new Color(25, 25, 160));

                        // Each slot pair is marked with shockwaves and half-strength vibration;
                        // the factories use 0.75.
                        SensorXNAGamePad.SetVibration(GameGlobals.Globals.mPlayer.mPlayerIndex, 0.5f, 0.5f, 0.5f);
                    }
                    else if (mTimeSinceNewGameStarted > (0.75f + 1.5f) && GameGlobals.Globals.mBuildSlots[2].bIsAlive == false && GameGlobals.Globals.mBuildSlots[5].bIsAlive == false)
                    {
                        GameGlobals.Globals.mBuildSlots[2].bIsAlive = true;
                        GameGlobals.Globals.mBuildSlots[5].bIsAlive = true;

                        Vector2 vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mBuildSlots[2].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mBuildSlots[2], 1.0f, 1.0f, new Color(25, 25, 160));
                        vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mBuildSlots[5].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mBuildSlots[5], 1.0f, 1.0f, new Color(25, 25, 160));

                        SensorXNAGamePad.SetVibration(GameGlobals.Globals.mPlayer.mPlayerIndex, 0.5f, 0.5f, 0.5f);
                    }
                    else if (mTimeSinceNewGameStarted > (0.5f + 1.5f) && GameGlobals.Globals.mBuildSlots[1].bIsAlive == false && GameGlobals.Globals.mBuildSlots[6].bIsAlive == false)
                    {
                        GameGlobals.Globals.mBuildSlots[1].bIsAlive = true;
                        GameGlobals.Globals.mBuildSlots[6].bIsAlive = true;

                        Vector2 vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mBuildSlots[1].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mBuildSlots[1], 1.0f, 1.0f, new Color(25, 25, 160));
                        vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mBuildSlots[6].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mBuildSlots[6], 1.0f, 1.0f, new Color(25, 25, 160));

                        SensorXNAGamePad.SetVibration(GameGlobals.Globals.mPlayer.mPlayerIndex, 0.5f, 0.5f, 0.5f);
                    }
                    else if (mTimeSinceNewGameStarted > (0.25f + 1.5f) && GameGlobals.Globals.mBuildSlots[0].bIsAlive == false && GameGlobals.Globals.mBuildSlots[7].bIsAlive == false)
                    {
                        GameGlobals.Globals.mBuildSlots[0].bIsAlive = true;
                        GameGlobals.Globals.mBuildSlots[7].bIsAlive = true;

                        Vector2 vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mBuildSlots[0].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mBuildSlots[0], 1.0f, 1.0f, new Color(25, 25, 160));
                        vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mBuildSlots[7].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mBuildSlots[7], 1.0f, 1.0f, new Color(25, 25, 160));

                        SensorXNAGamePad.SetVibration(GameGlobals.Globals.mPlayer.mPlayerIndex, 0.5f, 0.5f, 0.5f);
                    }
                    else if (mTimeSinceNewGameStarted > 1.25f && GameGlobals.Globals.mFactories[0].bIsAlive == false && GameGlobals.Globals.mFactories[1].bIsAlive == false)
                    {
                        // Both factories come to life together, one shockwave each, once 1.25 s
                        // have passed and neither is alive yet.
                        GameGlobals.Globals.mFactories[0].bIsAlive = true;
                        GameGlobals.Globals.mFactories[1].bIsAlive = true;

                        Vector2 vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mFactories[0].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mFactories[0], 0.4f, 1.0f, new Color(25, 25, 160));
                        vScreenLocation = GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mFactories[1].mPosition);
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(vScreenLocation, GameGlobals.Globals.mFactories[1], 0.4f, 1.0f, new Color(25, 25, 160));

                        SensorXNAGamePad.SetVibration(GameGlobals.Globals.mPlayer.mPlayerIndex, 0.75f, 0.75f, 0.75f);
                    }
                }

                // Enemies, projectiles and collisions run for every state that passes the main
                // gate, including the intro.
                EnemyManager.Update(gameTime);
                ProjectileManager.Update(gameTime);

                ProcessCollisions();

                // Towers killed this frame are cleared only after collisions have been processed,
                // so the null slot is already in place for the next frame's player-object list,
                // tower updates and aiming check.
                for (int i = 0; i < GameGlobals.Globals.mTowers.Length; i++)
                {
                    if (GameGlobals.Globals.mTowers[i] != null && GameGlobals.Globals.mTowers[i].bIsAlive == false)
                    {
                        GameGlobals.Globals.mTowers[i] = null;
                    }
                }

                // Leech and repair particles are emitted at the player's position on every frame
                // their flag is set.
                if (GameGlobals.Globals.mPlayer.bLeeching)
                {
                    mPlayer1LeechParticleSystem.AddParticles(UtilityFunctions.Vec3ToVec2(GameGlobals.Globals.mPlayer.mPosition));
                }
                if (GameGlobals.Globals.mPlayer.bRepairing)
                {
                    mPlayer1RepairParticleSystem.AddParticles(UtilityFunctions.Vec3ToVec2(GameGlobals.Globals.mPlayer.mPosition));
                }

                if (GameGlobals.Globals.mPlayer2 != null)
                {
                    if (GameGlobals.Globals.mPlayer2.bLeeching)
                    {
                        mPlayer2LeechParticleSystem.AddParticles(UtilityFunctions.Vec3ToVec2(GameGlobals.Globals.mPlayer2.mPosition));
                    }
                    if (GameGlobals.Globals.mPlayer2.bRepairing)
                    {
                        mPlayer2RepairParticleSystem.AddParticles(UtilityFunctions.Vec3ToVec2(GameGlobals.Globals.mPlayer2.mPosition));
                    }
                }

                // All four leech and repair systems update every frame, even without a player 2,
                // so any particles already emitted keep animating.
                GameGlobals.Globals.UpdateParticleSystems(gameTime);
                mPlayer1LeechParticleSystem.Update(gameTime);
                mPlayer1RepairParticleSystem.Update(gameTime);
                mPlayer2LeechParticleSystem.Update(gameTime);
                mPlayer2RepairParticleSystem.Update(gameTime);
                ShockwaveManager.UpdateShockwaves(gameTime);

                // Health bars take both their maximum and current value from their owner every
                // frame; the energy bars are given only the current value here. The boss bar
                // updates only while a boss exists.
                mPlayerHealthTrackingBar.Max = GameGlobals.Globals.mPlayer.mMaxHealth;
                mPlayerHealthTrackingBar.Current = GameGlobals.Globals.mPlayer.Health;
                mPlayerHealthTrackingBar.Update(gameTime);
                mPlayerEnergyTrackingBar.Current = GameGlobals.Globals.mPlayer.mEnergy;
                mPlayerEnergyTrackingBar.Update(gameTime);

                if (GameGlobals.Globals.mPlayer2 != null)
                {
                    mPlayer2HealthTrackingBar.Max = GameGlobals.Globals.mPlayer2.mMaxHealth;
                    mPlayer2HealthTrackingBar.Current = GameGlobals.Globals.mPlayer2.Health;
                    mPlayer2HealthTrackingBar.Update(gameTime);
                    mPlayer2EnergyTrackingBar.Current = GameGlobals.Globals.mPlayer2.mEnergy;
                    mPlayer2EnergyTrackingBar.Update(gameTime);
                }

                if (GameGlobals.Globals.mBoss != null)
                {
                    mBossHealthTrackingBar.Max = GameGlobals.Globals.mBoss.mMaxHealth;
                    mBossHealthTrackingBar.Current = GameGlobals.Globals.mBoss.Health;
                    mBossHealthTrackingBar.Update(gameTime);
                }
            }

            #endregion

            #region Update GUI

            // The GUI section runs outside the main gate, so pop-ups and prompts keep animating
            // and can close while the game is frozen.
            mPopUpTip.Update(gameTime);
            mUnlockRestartPopUp.Update(gameTime);
            mControllerDisconnectPrompt.Update(gameTime);
            if (mControllerDisconnectPrompt.PromptJustClosed)
            {
                Resume(false);
            }

            // The unlock-or-restart answer is handled once: the just-closed flag is cleared here,
            // and nothing happens while the system guide is showing. With a true result, a gamer
            // who can purchase is sent to the marketplace and anyone else restarts. With a false
            // result, a gamer who can purchase restarts and anyone else goes to the main menu.
            if (Guide.IsVisible == false && mUnlockRestartPopUp.PromptJustClosed)
            {
                mUnlockRestartPopUp.PromptJustClosed = false;
                SignedInGamer oGamer = GetGamerByIndex(GameGlobals.Globals.mPlayer1Index);
                if (mUnlockRestartPopUp.Result)
                {
                    if (oGamer != null && oGamer.Privileges.AllowPurchaseContent)
                    {
                        // Only the marketplace is opened here; if the game is still in trial
                        // afterwards, the wave check shows the pop-up again on the next frame that
                        // passes the gate.
                        Guide.ShowMarketplace(GameGlobals.Globals.mPlayer.mPlayerIndex);
                    }
                    else
                    {
                        PrepareForNewGame();
                    }
                }
                else
                {
                    if (oGamer != null && oGamer.Privileges.AllowPurchaseContent)
                    {
                        PrepareForNewGame();
                    }
                    else
                    {
                        mNextState = GameGlobals.GameStateSwitchOld.MainMenu;
                        Close();
                    }
                }
            }

            // The tip manager is held still while the game is paused.
            if (GameGlobals.Globals.bIsPaused == false)
            {
                mPopUpTipManager.Update(gameTime);
            }

            // The game-over frame is updated every frame once the global state is GameOver,
            // whether or not the name box is being edited.
            if (GameGlobals.Globals.mCurrentGameState == GameGlobals.GameStateOld.GameOver)
            {
                mFrmGameOverFrame.Update(gameTime);

                // A name that is exactly one space is emptied, so a lone space cannot count as a
                // typed name.
                if (mTxtHighScoreName.Text.Length == 1 && mTxtHighScoreName.Text == " ")
                {
                    mTxtHighScoreName.Text = "";
                }

                // Input waits until the first game-over fader has finished, so buttons cannot be
                // pressed while the screen is still fading in.
                if (mGameOverFaders[0].IsFading == false)
                {
                    if (mTxtHighScoreName.IsEditing)
                    {
                        // The frame handles the typing. An empty name puts the box straight back
                        // into editing, so accepting with nothing typed does not end entry.
                        mFrmGameOverFrame.UpdateInput();
                        if (mTxtHighScoreName.Text == "")
                        {
                            mTxtHighScoreName.IsEditing = true;
                        }

                        // Editing ends with a non-empty name. The score is recorded under that
                        // name and the save is requested again, so the entry now reaches storage.
                        // The entry prompts then fade out while the navigation fades in.
                        if (mTxtHighScoreName.IsEditing == false)
                        {
                            mTxtHighScoreName.IsFocusable = false;

                            GameGlobals.Globals.mHighScores.AddScore((int)GameGlobals.Globals.mScore, mTxtHighScoreName.Text);
                            bHighScoresSaveNeeded = true;

                            (mLblAcceptLetter.ControlAnimator as ControlFader).FadeOut();
                            (mLblAcceptName.ControlAnimator as ControlFader).FadeOut();
                            (mLblBackspace.ControlAnimator as ControlFader).FadeOut();
                            (mLblChangeLetter.ControlAnimator as ControlFader).FadeOut();
                            (mCtrlAcceptLetterButton.ControlAnimator as ControlFader).FadeOut();
                            (mCtrlAcceptNameButton.ControlAnimator as ControlFader).FadeOut();
                            (mCtrlBackspaceButton.ControlAnimator as ControlFader).FadeOut();
                            (mCtrlChangeLetterButton.ControlAnimator as ControlFader).FadeOut();

                            mLblGameOver_Back.Show();
                            (mLblGameOver_Back.ControlAnimator as ControlFader).FadeIn();
                            mLblGameOver_MainMenu.Show();
                            (mLblGameOver_MainMenu.ControlAnimator as ControlFader).FadeIn();
                            mLblGameOver_RestartGame.Show();
                            (mLblGameOver_RestartGame.ControlAnimator as ControlFader).FadeIn();
                            mLblGameOver_Start.Show();
                            (mLblGameOver_Start.ControlAnimator as ControlFader).FadeIn();
                            mCtrlGameOver_MenuButton.Show();
                            (mCtrlGameOver_MenuButton.ControlAnimator as ControlFader).FadeIn();
                            mCtrlGameOver_RestartButton.Show();
                            (mCtrlGameOver_RestartButton.ControlAnimator as ControlFader).FadeIn();
                        }
                    }
                    else
                    {
                        // This branch runs only on frames where the box was not editing when
                        // checked. Because of that, the key that finishes the name cannot also
                        // leave or restart the game in the same frame.
                        if (SensorXNAGamePad.WasBackJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex) || SensorXNAKeyboard.WasKeyJustPressed(Keys.Escape))
                        {
                            mNextState = GameGlobals.GameStateSwitchOld.MainMenu;
                            Close();
                        }
                        else if (SensorXNAGamePad.WasStartJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex) || SensorXNAKeyboard.WasKeyJustPressed(Keys.Enter))
                        {
                            PrepareForNewGame();
                        }
                    }
                }
            }
            else if (GameGlobals.Globals.bIsPaused && GameGlobals.Globals.mCurrentGameState != GameGlobals.GameStateOld.GameOver)
            {
                // While paused, input waits for the first pause fader to finish. If the controls
                // pop-up is up, A or Enter resumes. Otherwise, unless a controller-disconnect
                // prompt is showing, Back or Escape leaves for the main menu, and Start or Enter
                // resumes.
                mFrmPauseFrame.Update(gameTime);

                if (mPauseFaders[0].IsFading == false)
                {
                    if (bControlPopUpActive)
                    {
                        if (SensorXNAGamePad.WasAJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex) || SensorXNAKeyboard.WasKeyJustPressed(Keys.Enter))
                        {
                            Resume();
                        }
                    }
                    else if (mControllerDisconnectPrompt.Visible == false)
                    {
                        if (SensorXNAGamePad.WasBackJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex) || SensorXNAKeyboard.WasKeyJustPressed(Keys.Escape))
                        {
                            mNextState = GameGlobals.GameStateSwitchOld.MainMenu;
                            Close();
                        }
                        else if (SensorXNAGamePad.WasStartJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex) || SensorXNAKeyboard.WasKeyJustPressed(Keys.Enter))
                        {
                            Resume();
                        }
                    }
                }
            }
            else if (mPopUpTip.Visible == false && mUnlockRestartPopUp.Visible == false && GameGlobals.Globals.bIsPaused == false)
            {
                // Pausing is offered only outside game over and with no pop-up showing. Because
                // the game-over branch is tested first, Start during game over starts a new game
                // instead of pausing.
                if (SensorXNAGamePad.WasStartJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex) || SensorXNAKeyboard.WasKeyJustPressed(Keys.P))
                {
                    Pause();
                }
            }

            #endregion

            // The mNextState and Close calls made above all happen before the base screen's Update
            // runs.
            return base.Update(gameTime);
        }
    }
}
