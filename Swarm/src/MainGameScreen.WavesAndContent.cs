/*
 * Handles what changes between waves, resets the screen for a new game, and loads the screen's
 * content. UpdateTowerBuildOptions fills radial-menu slots with tower entries based on the
 * upcoming wave number. WaveEnded calls it first and then grows player and factory stats, with
 * smaller or no growth after wave 10. PrepareForNewGame resets enemies, projectiles, towers,
 * factories, players, HUD and menus, and rebuilds the menus before any trial-mode unlocks are
 * written into them. LoadContent loads models, particle systems and HUD textures, queues tower
 * models for preloading, and turns an inset pixel frame into world-space bounds and edge lines.
 * All of these share game state held in GameGlobals.Globals.
 */
#region Using Directives

using System;
using System.Net.Sockets;
using System.Timers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using LorlaRix;
using LorlaRix.Graphics;
using LorlaRix.GUI;
using SwarmClasses;

#endregion

namespace Swarm
{
    public partial class MainGameScreen : Screen
    {
        #region Public Methods

        /// <summary>
        /// Unlocks one menu entry for the given wave. Each case writes the same slot in a
        /// player-one menu and in its player-two copy. Tier-one slots are filled from index 3 down
        /// to 1 over waves 2 to 4. Wave 5 turns tier-one slot 0 into the tier-two upgrade entry,
        /// and tier-two slots then fill from index 4 down to 1 over waves 5 to 8. Any other wave
        /// number matches no case and changes nothing. The player-two menus are used without a null
        /// check, so both sets of menus must already be built before this is called.
        /// </summary>
        public void UpdateTowerBuildOptions(int nextWaveNumber)
        {
            switch (nextWaveNumber)
            {
                case 2:
                    // Both texture names are set before LoadContent is called, so the element
                    // loads the new images rather than the old ones.
                    mTier1RadialMenu.MenuElements[3].mTextureName = "Content\\Textures\\MissileTower";
                    mTier1RadialMenu.MenuElements[3].mSelectedTextureName = "Content\\Textures\\MissileTowerSelect";
                    mTier1RadialMenu.MenuElements[3].LoadContent();
                    mTier1RadialMenu.MenuElements[3].mTitle = "Missile";
                    // The float is appended to the string, so 140.0f gives the text "Cost $140".
                    // The same pattern gives the cost text in every case below.
                    mTier1RadialMenu.MenuElements[3].mBriefDescription = "Cost $" + 140.0f;

                    mTier1RadialMenu2.MenuElements[3].mTextureName = "Content\\Textures\\MissileTower";
                    mTier1RadialMenu2.MenuElements[3].mSelectedTextureName = "Content\\Textures\\MissileTowerSelect";
                    mTier1RadialMenu2.MenuElements[3].LoadContent();
                    mTier1RadialMenu2.MenuElements[3].mTitle = "Missile";
                    mTier1RadialMenu2.MenuElements[3].mBriefDescription = "Cost $" + 140.0f;
                    break;
                case 3:
                    mTier1RadialMenu.MenuElements[2].mTextureName = "Content\\Textures\\LaserTower";
                    mTier1RadialMenu.MenuElements[2].mSelectedTextureName = "Content\\Textures\\LaserTowerSelect";
                    mTier1RadialMenu.MenuElements[2].LoadContent();
                    mTier1RadialMenu.MenuElements[2].mTitle = "Laser";
                    mTier1RadialMenu.MenuElements[2].mBriefDescription = "Cost $" + 180.0f;

                    mTier1RadialMenu2.MenuElements[2].mTextureName = "Content\\Textures\\LaserTower";
                    mTier1RadialMenu2.MenuElements[2].mSelectedTextureName = "Content\\Textures\\LaserTowerSelect";
                    mTier1RadialMenu2.MenuElements[2].LoadContent();
                    mTier1RadialMenu2.MenuElements[2].mTitle = "Laser";
                    mTier1RadialMenu2.MenuElements[2].mBriefDescription = "Cost $" + 180.0f;
                    break;
                case 4:
                    mTier1RadialMenu.MenuElements[1].mTextureName = "Content\\Textures\\FlakTower";
                    mTier1RadialMenu.MenuElements[1].mSelectedTextureName = "Content\\Textures\\FlakTowerSelect";
                    mTier1RadialMenu.MenuElements[1].LoadContent();
                    mTier1RadialMenu.MenuElements[1].mTitle = "Flak";
                    mTier1RadialMenu.MenuElements[1].mBriefDescription = "Cost $" + 220.0f;

                    mTier1RadialMenu2.MenuElements[1].mTextureName = "Content\\Textures\\FlakTower";
                    mTier1RadialMenu2.MenuElements[1].mSelectedTextureName = "Content\\Textures\\FlakTowerSelect";
                    mTier1RadialMenu2.MenuElements[1].LoadContent();
                    mTier1RadialMenu2.MenuElements[1].mTitle = "Flak";
                    mTier1RadialMenu2.MenuElements[1].mBriefDescription = "Cost $" + 220.0f;
                    break;
                case 5:
                    mTier1RadialMenu.MenuElements[0].mTextureName = "Content\\Textures\\Upgrade";
                    mTier1RadialMenu.MenuElements[0].mSelectedTextureName = "Content\\Textures\\UpgradeSelect";
                    mTier1RadialMenu.MenuElements[0].LoadContent();
                    // This slot shows "Upgrade" with no price. It becomes the entry that leads to
                    // the tier-two menu.
                    mTier1RadialMenu.MenuElements[0].mTitle = "Tier 2";
                    mTier1RadialMenu.MenuElements[0].mBriefDescription = "Upgrade";

                    // Spread is unlocked in the same case as the upgrade entry, so the tier-two
                    // menu already holds one tower once it can be reached.
                    mTier2RadialMenu.MenuElements[4].mTextureName = "Content\\Textures\\SpreadTower";
                    mTier2RadialMenu.MenuElements[4].mSelectedTextureName = "Content\\Textures\\SpreadTowerSelect";
                    mTier2RadialMenu.MenuElements[4].LoadContent();
                    mTier2RadialMenu.MenuElements[4].mTitle = "Spread";
                    mTier2RadialMenu.MenuElements[4].mBriefDescription = "Cost $" + 300.0f;


                    mTier1RadialMenu2.MenuElements[0].mTextureName = "Content\\Textures\\Upgrade";
                    mTier1RadialMenu2.MenuElements[0].mSelectedTextureName = "Content\\Textures\\UpgradeSelect";
                    mTier1RadialMenu2.MenuElements[0].LoadContent();
                    mTier1RadialMenu2.MenuElements[0].mTitle = "Tier 2";
                    mTier1RadialMenu2.MenuElements[0].mBriefDescription = "Upgrade";

                    mTier2RadialMenu2.MenuElements[4].mTextureName = "Content\\Textures\\SpreadTower";
                    mTier2RadialMenu2.MenuElements[4].mSelectedTextureName = "Content\\Textures\\SpreadTowerSelect";
                    mTier2RadialMenu2.MenuElements[4].LoadContent();
                    mTier2RadialMenu2.MenuElements[4].mTitle = "Spread";
                    mTier2RadialMenu2.MenuElements[4].mBriefDescription = "Cost $" + 300.0f;
                    break;
                case 6:
                    mTier2RadialMenu.MenuElements[3].mTextureName = "Content\\Textures\\HomingTower";
                    mTier2RadialMenu.MenuElements[3].mSelectedTextureName = "Content\\Textures\\HomingTowerSelect";
                    mTier2RadialMenu.MenuElements[3].LoadContent();
                    mTier2RadialMenu.MenuElements[3].mTitle = "Homing";
                    mTier2RadialMenu.MenuElements[3].mBriefDescription = "Cost $" + 380.0f;

                    mTier2RadialMenu2.MenuElements[3].mTextureName = "Content\\Textures\\HomingTower";
                    mTier2RadialMenu2.MenuElements[3].mSelectedTextureName = "Content\\Textures\\HomingTowerSelect";
                    mTier2RadialMenu2.MenuElements[3].LoadContent();
                    mTier2RadialMenu2.MenuElements[3].mTitle = "Homing";
                    mTier2RadialMenu2.MenuElements[3].mBriefDescription = "Cost $" + 380.0f;
                    break;
                case 7:
                    mTier2RadialMenu.MenuElements[2].mTextureName = "Content\\Textures\\EMPTower";
                    mTier2RadialMenu.MenuElements[2].mSelectedTextureName = "Content\\Textures\\EMPTowerSelect";
                    mTier2RadialMenu.MenuElements[2].LoadContent();
                    mTier2RadialMenu.MenuElements[2].mTitle = "EMP";
                    mTier2RadialMenu.MenuElements[2].mBriefDescription = "Cost $" + 550.0f;

                    mTier2RadialMenu2.MenuElements[2].mTextureName = "Content\\Textures\\EMPTower";
                    mTier2RadialMenu2.MenuElements[2].mSelectedTextureName = "Content\\Textures\\EMPTowerSelect";
                    mTier2RadialMenu2.MenuElements[2].LoadContent();
                    mTier2RadialMenu2.MenuElements[2].mTitle = "EMP";
                    mTier2RadialMenu2.MenuElements[2].mBriefDescription = "Cost $" + 550.0f;
                    break;
                case 8:
                    mTier2RadialMenu.MenuElements[1].mTextureName = "Content\\Textures\\PlagueTower";
                    mTier2RadialMenu.MenuElements[1].mSelectedTextureName = "Content\\Textures\\PlagueTowerSelect";
                    mTier2RadialMenu.MenuElements[1].LoadContent();
                    mTier2RadialMenu.MenuElements[1].mTitle = "Plague";
                    mTier2RadialMenu.MenuElements[1].mBriefDescription = "Cost $" + 600.0f;

                    mTier2RadialMenu2.MenuElements[1].mTextureName = "Content\\Textures\\PlagueTower";
                    mTier2RadialMenu2.MenuElements[1].mSelectedTextureName = "Content\\Textures\\PlagueTowerSelect";
                    mTier2RadialMenu2.MenuElements[1].LoadContent();
                    mTier2RadialMenu2.MenuElements[1].mTitle = "Plague";
                    mTier2RadialMenu2.MenuElements[1].mBriefDescription = "Cost $" + 600.0f;
                    break;
            }
        }

        /// <summary>
        /// Runs the menu unlocks for the coming wave first, then scales the players and factories.
        /// Only maximums are raised for the players. Their current health is not changed here.
        /// </summary>
        public void WaveEnded(int nextWaveNumber)
        {
            UpdateTowerBuildOptions(nextWaveNumber);

            // Growth is limited by EnemyManager.WaveNumber, not by the nextWaveNumber parameter.
            // For example, gun damage of 10 after three waves in this range becomes 10 × 1.15³,
            // about 15.21.
            if (EnemyManager.WaveNumber <= 10)
            {
                GameGlobals.Globals.mPlayer.mLeftGun.mProjectileDamage *= 1.15f;
                GameGlobals.Globals.mPlayer.mRightGun.mProjectileDamage *= 1.15f;
                GameGlobals.Globals.mPlayer.mMaxHealth *= 1.05f;

                if (GameGlobals.Globals.mPlayer2 != null)
                {
                    // Player two's gun damage is copied from player one rather than multiplied, so
                    // both players keep equal damage. Player two's max health is still scaled on
                    // its own by 1.05.
                    GameGlobals.Globals.mPlayer2.mLeftGun.mProjectileDamage = GameGlobals.Globals.mPlayer.mLeftGun.mProjectileDamage;
                    GameGlobals.Globals.mPlayer2.mRightGun.mProjectileDamage = GameGlobals.Globals.mPlayer.mRightGun.mProjectileDamage;
                    GameGlobals.Globals.mPlayer2.mMaxHealth *= 1.05f;
                }
            }

            // Only two factory slots are visited, and dead factories get no growth or refill.
            // Through wave 10, max health grows 15% and regen 2.5% per wave, so 100 max health
            // becomes 115 after one wave. Later waves use 2.5% and 0.25%.
            for (int i = 0; i < 2; i++)
            {
                if (GameGlobals.Globals.mFactories[i].bIsAlive)
                {
                    if (EnemyManager.WaveNumber <= 10)
                    {
                        GameGlobals.Globals.mFactories[i].mMaxHealth *= 1.15f;
                        GameGlobals.Globals.mFactories[i].mRegenSpeed *= 1.025f;
                    }
                    else
                    {
                        GameGlobals.Globals.mFactories[i].mMaxHealth *= 1.025f;
                        GameGlobals.Globals.mFactories[i].mRegenSpeed *= 1.0025f;
                    }

                    // Each living factory is fully healed to its new maximum after every wave.
                    GameGlobals.Globals.mFactories[i].Health = GameGlobals.Globals.mFactories[i].mMaxHealth;
                    // The factory's world position is converted to screen coordinates before it is
                    // passed to the shockwave particle system.
                    GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(GameCore.mCamera.WorldToScreenLocation(GameGlobals.Globals.mFactories[i].mPosition), GameGlobals.Globals.mFactories[i], 0.5f, 1.0f, Color.Green);

                    // Resource speed grows only through wave 10 and stays fixed afterwards.
                    if (EnemyManager.WaveNumber <= 10)
                    {
                        GameGlobals.Globals.mFactories[i].mResourceSpeed *= 1.15f;
                    }
                }
            }
        }

        /// <summary>
        /// Returns every game system to its starting values. The radial menus are set up before the
        /// trial unlocks so those unlocks land in the new menus. The method ends with a forced
        /// garbage collection.
        /// </summary>
        public void PrepareForNewGame()
        {
            // Records whether the game began in trial mode. The later trial checks in this method
            // query Guide.IsTrialMode again.
            bStartedInTrialMode = Guide.IsTrialMode;

            // A chained assignment sets the screen's own state and the global state to
            // NewGameStarting together.
            mCurrentScreenGameState = GameGlobals.Globals.mCurrentGameState = GameGlobals.GameStateOld.NewGameStarting;

            #region Reset Enemies and Projectiles

            EnemyManager.PrepareForNewGame();
            ProjectileManager.PrepareForNewGame();

            #endregion
            #region Radial Menus

            SetupRadialMenus();

            #endregion
            #region Radial Menus

            SetupRadialMenusForPlayer2();

            #endregion

            // TRIAL MODE
            if (Guide.IsTrialMode)
            {
                // In trial mode, the entries for waves 2 to 4 are unlocked at once. This happens
                // after both menu setup calls, so the entries are written into menus that have
                // already been set up.
                UpdateTowerBuildOptions(2); // Missle
                UpdateTowerBuildOptions(3); // Laser
                UpdateTowerBuildOptions(4); // Flak
            }
            // TRIAL MODE

            #region Reset Artillery Turrets

            mTimeSinceNewGameStarted = 0.0f;

            // Each tower is marked dead before its slot is cleared. Any other object still holding
            // the reference will then see it as not alive.
            for (int i = 0; i < GameGlobals.Globals.mTowers.Length; i++)
            {
                if (GameGlobals.Globals.mTowers[i] != null)
                {
                    GameGlobals.Globals.mTowers[i].bIsAlive = false;
                    GameGlobals.Globals.mTowers[i] = null;
                }
            }

            #endregion
            #region Reset Buildings

            // Health here takes each factory's maximum from the previous game. The Reset Core
            // block below sets the maximum back to 100 and assigns health again.
            for (int i = 0; i < GameGlobals.Globals.mFactories.Length; i++)
            {
                GameGlobals.Globals.mFactories[i].bIsAlive = false;
                GameGlobals.Globals.mFactories[i].Health = GameGlobals.Globals.mFactories[i].mMaxHealth;
            }

            #endregion

            GameGlobals.Globals.ClearParticleSystems();

            #region Reset Player

            // The player starts dead with 100 health, no energy and X at 0.
            GameGlobals.Globals.mPlayer.bIsAlive = false;

            GameGlobals.Globals.mPlayer.mMaxHealth = 100.0f;
            GameGlobals.Globals.mPlayer.Health = GameGlobals.Globals.mPlayer.mMaxHealth;

            GameGlobals.Globals.mPlayer.mEnergy = 0.0f;
            GameGlobals.Globals.mPlayer.mPosition.X = 0.0f;

            // This is important because the player build slot
            // should not start active.
            GameGlobals.Globals.mActiveBuildSlot = -1;

            GameGlobals.Globals.mClosestPlayerObject = null;

            // Gun damage is reset from Settings, which undoes the growth that WaveEnded applied
            // during the last game.
            GameGlobals.Globals.mPlayer.mLeftGun.mProjectileDamage = GameGlobals.Settings.PlayerStartingProjectileDamage;
            GameGlobals.Globals.mPlayer.mRightGun.mProjectileDamage = GameGlobals.Settings.PlayerStartingProjectileDamage;

            // If a second player had joined, it is dropped and its HUD changes are undone. The
            // score and enemies labels move back to their start X, the player-two labels are
            // removed, the resources title is restored, the spawn timer is zeroed, and the
            // player-two menus are closed if they exist.
            if (GameGlobals.Globals.mPlayer2 != null)
            {
                GameGlobals.Globals.mPlayer2 = null;

                mLblScore.Location = new Point(nScoreLabelStartX, mLblScore.Location.Y);
                mLblScoreTitle.Location = new Point(nScoreLabelStartX, mLblScoreTitle.Location.Y);

                mLblEnemies.Location = new Point(nEnemiesLabelStartX, mLblEnemies.Location.Y);
                mLblEnemiesTitle.Location = new Point(nEnemiesLabelStartX, mLblEnemiesTitle.Location.Y);

                mHUD.Controls.Remove(mLblSpecial2);
                mHUD.Controls.Remove(mLblSpecial2Text);

                mHUD.Controls.Remove(mLblGamerIcon2);

                mHUD.Controls.Remove(mLblResources2);
                mHUD.Controls.Remove(mLblResourcesTitle2);
                mLblResourcesTitle.Text = "Resources";

                fTimeSincePlayer2Spawned = 0;

                if (mTier1RadialMenu2 != null)
                {
                    mTier1RadialMenu2.CloseInstantly();
                }
                if (mTier2RadialMenu2 != null)
                {
                    mTier2RadialMenu2.CloseInstantly();
                }
            }

            #endregion
            #region Boss Battle
            // Clears any boss left over from the previous game.
            GameGlobals.Globals.mBoss = null;
            #endregion
            #region Reset Core

            // Factories 0 and 1 are reset by fixed index to 100 max and full health, with resource
            // speed taken from Settings.
            GameGlobals.Globals.mFactories[0].mMaxHealth = 100.0f;
            GameGlobals.Globals.mFactories[1].mMaxHealth = 100.0f;
            GameGlobals.Globals.mFactories[0].Health = GameGlobals.Globals.mFactories[0].mMaxHealth;
            GameGlobals.Globals.mFactories[1].Health = GameGlobals.Globals.mFactories[1].mMaxHealth;
            GameGlobals.Globals.mFactories[0].mResourceSpeed = GameGlobals.Settings.FactoryStartingResourceSpeed;
            GameGlobals.Globals.mFactories[1].mResourceSpeed = GameGlobals.Settings.FactoryStartingResourceSpeed;

            #endregion
            #region Reset Build Inventory

            #region Close Menus

            // Both player-one menus are closed so none is open when play begins.
            mTier1RadialMenu.CloseInstantly();
            mTier2RadialMenu.CloseInstantly();

            #endregion
            #region Reset Build Slots

            // Every build slot is deactivated for the new game.
            for (int i = 0; i < GameGlobals.Globals.mBuildSlots.Length; i++)
            {
                GameGlobals.Globals.mBuildSlots[i].bIsAlive = false;
            }

            #endregion

            #endregion

            GameGlobals.Globals.mScore = 0.0f;
            // Both resource pools start at 500 in trial mode and at 200 otherwise. The second pool
            // is set even when there is no second player.
            GameGlobals.Globals.mResources = Guide.IsTrialMode ? 500.0f : 200.0f;
            GameGlobals.Globals.mResources2 = Guide.IsTrialMode ? 500.0f : 200.0f;

            #region Setup Player and HUD

            // Fades in each HUD control that has a fader.
            for (int i = 0; i < mHUDFaders.Count; i++)
            {
                ControlFader f = mHUDFaders[i];
                f.FadeIn();
            }

            // The special labels are set to alpha 75 of 255, about 29% opacity. Target and current
            // alpha are both set to 75, so no fade is pending at the start.
            mLblSpecial.BackColor = new Color(255, 255, 255, 75);
            mLblSpecialText.ForeColor = new Color(255, 255, 255, 75);
            mSpecialLabelTargetAlpha = mSpecialLabelCurrentAlpha = 75.0f;

            mLblSpecial2.BackColor = new Color(255, 255, 255, 75);
            mLblSpecial2Text.ForeColor = new Color(255, 255, 255, 75);
            mSpecialLabelTargetAlpha2 = mSpecialLabelCurrentAlpha2 = 75.0f;

            // Both player-one tracking bars start fully transparent.
            mPlayerHealthTrackingBar.Opacity = 0.0f;
            mPlayerEnergyTrackingBar.Opacity = 0.0f;

            // The wave label already reads "Wave 1" but stays hidden, along with the starts-in
            // label.
            mLblWaveNumber.Text = "Wave 1";
            mLblWaveNumber.IsVisible = false;

            mLblStartsIn.IsVisible = false;

            #endregion

            SetupTutorialPopUpTips();

            // Forces a collection after the towers, player two and the boss have been released.
            GC.Collect();
        }

        /// <summary>
        /// Loads models, particle systems and HUD assets, and works out the playing-area bounds.
        /// The base LoadContent runs last.
        /// </summary>
        public override void LoadContent()
        {
            #region Load Build Slots and Areas
            for (int i = 0; i < GameGlobals.Globals.mBuildSlots.Length; i++)
            {
                BuildSlot b = GameGlobals.Globals.mBuildSlots[i];
                // Every build slot uses the same model asset. The Y offset below is added to each
                // slot's current height rather than assigned.
                b.ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\buildslot");
                
                b.ObjectScale = 0.2f;
                b.mPosition.Y += 0.5f;
            }
            #endregion
            #region Load Factories
            for (int i = 0; i < GameGlobals.Globals.mFactories.Length; i++)
            {
                Factory f = GameGlobals.Globals.mFactories[i];
                f.LoadContent();

                // Y is set to a fixed -5 after each factory's own LoadContent, which overrides any
                // height that call set.
                GameGlobals.Globals.mFactories[i].mPosition.Y = -5.0f;
            }
            #endregion

            #region Bridge

            mBridge.ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\bridge");
            mBridge.ObjectScale = 1.05f;

            // Places the bridge below the playing plane at Y = -15.4.
            mBridge.mPosition = new Vector3(0.0f, -15.4f, 0.0f);

            #endregion
            
            #region Add Tower Models to ContentStack

            #region Preload Tower Models!
            // Tower model names are pushed onto the preloader's content stack instead of being
            // loaded here.
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\mgturret");
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\towercannon");
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\flakturret");
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\dualmgturret");
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\missileturret");
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\plagueturret");
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\homingturret");
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\empturret");
            Swarm.msModelPreLoader.ContentStack.Push("Content\\Models\\spreadturret");
            #endregion
            #endregion

            #region Particle Systems
            // Each particle system is loaded, then "Content\\" is prefixed to its texture path.
            // For example, "Textures\\Foo" becomes "Content\\Textures\\Foo". Initialize runs
            // before LoadContent, and the same steps repeat for all four systems.
            mPlayer1LeechParticleSystem = GameCore.mContent.Load<ParticleSystem>(@"Content\Particle Systems\LeechResourcesP1");
            mPlayer1LeechParticleSystem.TextureFile = "Content\\" + mPlayer1LeechParticleSystem.TextureFile;
            mPlayer1LeechParticleSystem.Initialize();
            mPlayer1LeechParticleSystem.LoadContent();

            mPlayer1RepairParticleSystem = GameCore.mContent.Load<ParticleSystem>(@"Content\Particle Systems\RepairTowerP1");
            mPlayer1RepairParticleSystem.TextureFile = "Content\\" + mPlayer1RepairParticleSystem.TextureFile;
            mPlayer1RepairParticleSystem.Initialize();
            mPlayer1RepairParticleSystem.LoadContent();
            

            mPlayer2LeechParticleSystem = GameCore.mContent.Load<ParticleSystem>(@"Content\Particle Systems\LeechResourcesP2");
            mPlayer2LeechParticleSystem.TextureFile = "Content\\" + mPlayer2LeechParticleSystem.TextureFile;
            mPlayer2LeechParticleSystem.Initialize();
            mPlayer2LeechParticleSystem.LoadContent();

            mPlayer2RepairParticleSystem = GameCore.mContent.Load<ParticleSystem>(@"Content\Particle Systems\RepairTowerP2");
            mPlayer2RepairParticleSystem.TextureFile = "Content\\" + mPlayer2RepairParticleSystem.TextureFile;
            mPlayer2RepairParticleSystem.Initialize();
            mPlayer2RepairParticleSystem.LoadContent();
            #endregion

            #region Load GUI and manager content
            // For now, the two restart pop-ups will be the same size.
            mUnlockRestartPopUp.Bounds = mPopUpTip.Bounds;
            // The unlock pop-up takes the tip pop-up's bounds before either loads its content.
            mPopUpTip.LoadContent();
            mUnlockRestartPopUp.LoadContent();
            mControllerDisconnectPrompt.LoadContent();

            GameGlobals.Globals.mPlayer.LoadContent();
            
            // Player two's content is loaded here only if that player already exists.
            if (GameGlobals.Globals.mPlayer2 != null)
            {
                GameGlobals.Globals.mPlayer2.LoadContent();
            }
            

            // Loads shared enemy, tower-rank and projectile content.
            EnemyManager.LoadContent();
            TowerRank.LoadTowerRanksContent();
            ProjectileManager.LoadContent();
            #endregion

            #region General and HUD Textures
            mSkyPic = GameCore.mContent.Load<Texture2D>("Content\\Textures\\background");

            mSpecialShieldTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\ShieldTexture");
            #endregion

            #region CoreTrackingBar
            // All five tracking bars load their textures, including the player-two and boss bars,
            // whether or not those are in use yet.
            mPlayerHealthTrackingBar.LoadTextures();
            mPlayerEnergyTrackingBar.LoadTextures();
            mPlayer2HealthTrackingBar.LoadTextures();
            mPlayer2EnergyTrackingBar.LoadTextures();
            mBossHealthTrackingBar.LoadTextures();
            #endregion

            #region Menus
            // The player-one menus are null-checked here because they may not have been built yet.
            if (mTier1RadialMenu != null)
            {
                mTier1RadialMenu.LoadContent();
            }
            if (mTier2RadialMenu != null)
            {
                mTier2RadialMenu.LoadContent();
            }
            #endregion

            mLblCountDown.Font = GameCore.mBasicFont;
            mLblCountDown.TextScale = 2.0f;

            #region Define playing area
            // Right and bottom start at the last pixel index of the back buffer. Left and top are
            // then inset from their current values. On a 1280×720 buffer with left and top at 0,
            // this gives left 34, right 1243, top 21 and bottom 695.
            mPixelFrameRight = GameCore.mGraphics.GraphicsDevice.PresentationParameters.BackBufferWidth - 1;
            mPixelFrameBottom = GameCore.mGraphics.GraphicsDevice.PresentationParameters.BackBufferHeight - 1;

            mPixelFrameLeft += 34;
            mPixelFrameRight -= 36;

            mPixelFrameTop += 21;
            mPixelFrameBottom -= 24;

            // The two pixel corners are converted into world coordinates to form the world bounds.
            WorldBoundsTopLeft = GameCore.mCamera.ScreenToWorldLocation(new Vector3(mPixelFrameLeft, mPixelFrameTop, 0.0f));
            WorldBoundsBottomRight = GameCore.mCamera.ScreenToWorldLocation(new Vector3(mPixelFrameRight, mPixelFrameBottom, 0.0f));

         
            // Builds four world-space edge lines from the bounds: top, bottom, left and right.
            mFrameTestLines = new System.Collections.Generic.List<Line>();
            mFrameTestLines.Add(new Line(new Vector2(WorldBoundsTopLeft.X, WorldBoundsTopLeft.Y), new Vector2(WorldBoundsBottomRight.X, WorldBoundsTopLeft.Y)));
            mFrameTestLines.Add(new Line(new Vector2(WorldBoundsTopLeft.X, WorldBoundsBottomRight.Y), new Vector2(WorldBoundsBottomRight.X, WorldBoundsBottomRight.Y)));
            mFrameTestLines.Add(new Line(new Vector2(WorldBoundsTopLeft.X, WorldBoundsTopLeft.Y), new Vector2(WorldBoundsTopLeft.X, WorldBoundsBottomRight.Y)));
            mFrameTestLines.Add(new Line(new Vector2(WorldBoundsBottomRight.X, WorldBoundsTopLeft.Y), new Vector2(WorldBoundsBottomRight.X, WorldBoundsBottomRight.Y)));
            #endregion

            mLblResources.Font = GameCore.mBasicFont;
            mLblResources2.Font = GameCore.mBasicFont;

            mLblEnemies.Font = GameCore.mBasicFont;

            mLblScore.Font = GameCore.mBasicFont;

            mLblEnemies.BackColor = Color.White;
            mLblScore.BackColor = Color.White;

            mLblResources.BackColor = Color.White;
            mLblResources2.BackColor = Color.White;

            // The same LabelBack asset is requested four times. The XNA ContentManager returns its
            // cached instance for a repeated asset name.
            mLblEnemies.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\LabelBack");
            mLblScore.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\LabelBack");
            mLblResources.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\LabelBack");
            mLblResources2.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\LabelBack");

            // Pause and game-over buttons show the Back and Start controller icons.
            mCtrlPause_MenuButton.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_back");
            mCtrlPause_ResumeButton.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_start");

            mCtrlGameOver_MenuButton.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_back");
            mCtrlGameOver_RestartButton.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_start");

            // Name-entry buttons show the A, Start, B and left-stick icons.
            mCtrlAcceptLetterButton.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_a");
            mCtrlAcceptNameButton.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_start");
            mCtrlBackspaceButton.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\button_b");
            mCtrlChangeLetterButton.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Controller Buttons\\stick_left");

            mCtrlControlLayout.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\controls");

            mFrmPauseFrame.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\ScreenBack");
            mFrmGameOverFrame.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\ScreenBack");

            // Special icons are stored by index 0 to 2: kill all, regen all and shield all.
            mSpecialIconTextures[0] = GameCore.mContent.Load<Texture2D>("Content\\Textures\\KillAll");
            mSpecialIconTextures[1] = GameCore.mContent.Load<Texture2D>("Content\\Textures\\RegenAll");
            mSpecialIconTextures[2] = GameCore.mContent.Load<Texture2D>("Content\\Textures\\ShieldAll");

            // Both special-text labels share one font, assigned in a single chained assignment.
            mLblSpecialText.Font = mLblSpecial2Text.Font = GameCore.mContent.Load<SpriteFont>("Content\\Fonts\\HelpFont");

            base.LoadContent();
        }

        /// <summary>
        /// Adds nothing of its own and only runs the base shutdown.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
        }

        #endregion
    }
}
