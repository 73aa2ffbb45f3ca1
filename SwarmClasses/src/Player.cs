using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using LorlaRix;
using LorlaRix.Sensor;
using GameGlobals;

namespace SwarmClasses
{
    /// <summary>
    /// Player ship. While dead it counts down and respawns at a live factory; while alive it reads
    /// input, spends energy on the shield and specials, and clamps itself to the screen.
    /// </summary>
    public class Player : Damageable
    {
        #region Instanced Components
        public Turret mLeftGun;                             // The left and right turrets
        public Turret mRightGun;
        
        public bool bRepairing;                             // Determines if the player is healing a tower or not, used by the renderer to see if healing dot beam should be drawn
        public bool bLeeching;                              // Determines if the player is leeching resources or not, used by the renderer to see if the leech beam should be draw
        
        public bool bIsShieldActive;                        // Flags to determine whether the shield is active and the player is invincible
        public float mShieldPercentage;                     // The percentage the shield has built up to, to determine the shields radius
        
        public float mTimeSinceDeath;                       // Keeps track of the time the player has been dead for, to spawn him again

        public float mEnergy;                               // An internal of things the player can do, if it is empty the player can't use any additional abilities
        public PlayerSpecial mSelectedSpecial;              // The currently selected special for the player
        public bool bSpecialJustUsed;                       // Whether or not a special has just been successfully used this frame


        public float mTimeSinceLastSpecialUsed;             // Some indicators usually only appear for a short time after the special is used, this is the counter
        public PlayerSpecial mLastSpecialUsed = PlayerSpecial.Count;    // Keeps track of the last special the player used, so it can draw an indication

        public static float mTimeSinceShieldSpecialActivated;   // Used to track the amount of time the shield has been active for the Shield All Towers special
        /// <summary>
        /// Static and shared by both players, so only the player who last activated the shield
        /// special counts down its 15 second timeout.
        /// </summary>
        private static Player mPlayerThatActivatedShield;   // Used to track which player activated the shield special so that it does not disappear if the other player has
                                                            // also activated the special

        public PlayerIndex mPlayerIndex;                    // Since the player can be used to select what keyboard/controller keys control the player, this is the index
                                                            // that's used to access the right keys
        #endregion

        #region Constants
        public float mThrust = 1000;                        // How quickly the player moves left/right
        public float mMaxVelocity = 100;                    // The player's maximum speed left/right
        public float mMaxAcceleration = 2000;               // The player's maximum acceleration

        public Vector3 mHoverOffset = new Vector3(0, 0, 0); // A small amount used to bob the player up/down 

        public float mMaxHoverLength = 0.3f;
        #endregion

        #region Protected members
        protected Texture2D mShieldTexture;                 // Texture for the player shield, meant to be overlayed over the player model
        #endregion

        #region Extra variables for inter-class communication
        public bool bSpecialJustUsedWithoutEnoughEnergy;    // Used to indicate that a player tried to use a special without enough energy, so the player shows an error
        public bool bShieldJustUsedWithoutEnoughEnergy;     // Used to indicate that a player tried to use shields without enough energy, so the player shows an error
        public bool bUpdateInput = true;
        private float fLowHealthTickTimer = 1;                // When the player is low on health, play an alarm sound
        #endregion

        public Player(PlayerIndex playerIndex)
        {
            mPlayerIndex = playerIndex;
            
            mLeftGun = new Turret(this, ObjectOwner.Player);    // Left and right guns
            mLeftGun.bIsDrawn = false;
            mLeftGun.mMuzzleVelocity = 200.0f;
            mLeftGun.ReloadTime = 0.3f;
            mLeftGun.ProjectileClass = ProjectileClass.Base;
            mLeftGun.mProjectileDamage = Settings.PlayerStartingProjectileDamage;

            mRightGun = new Turret(this, ObjectOwner.Player);
            mRightGun.bIsDrawn = false;
            mRightGun.mMuzzleVelocity = 200.0f;
            mRightGun.ReloadTime = 0.3f;
            mRightGun.ProjectileClass = ProjectileClass.Base;
            mRightGun.mProjectileDamage = Settings.PlayerStartingProjectileDamage;

            mPosition = new Vector3(0, 1, 0);                   // Place the player
            
            ObjectBoundingRadiusPercentage = 2.0f;              // Collision radius when shield is inactive

            bInfiniteRegen = true;
            mRegenSpeed = Settings.PlayerRegenSpeed;            // Regenerate energy at 1 per second
        }

        public override void Destroy()
        {
            // Create an explosion
            Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(mPosition);
            Globals.mExplosionSystem.AddParticles(Globals.mGlobalVector2, this, 1.5f, 1.5f);
            Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this, 1.5f, 1.5f);
            Sounds.PlayCue(Sounds.Player.Destroyed);

            mTimeSinceDeath = 0;
            Globals.mCountDownResizingFader.FadeIn();           // Cheap trick to get a shockwave to appear

            base.Destroy();
        }

        public void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\player");
            ObjectScale = 0.07f;

            // Store bone positions for later use (based on model bone position)
            mLeftGun.mPosition = ObjectModel.Bones["LeftTurretLocation"].Transform.Translation * ObjectScale;
            mRightGun.mPosition = ObjectModel.Bones["RightTurretLocation"].Transform.Translation * ObjectScale;

            mShieldTexture = GameCore.mContent.Load<Texture2D>("Content\\Textures\\Glow");
        }

        private void UpdateThrust(float Amount)
        {
            mAcceleration.X = mThrust * Amount;
        }

        public override void Update(GameTime gameTime)
        {
            if (Globals.mCurrentGameState == GameStateOld.GameOver)                              // If it's game over then don't get touched
                return;
            
            if (bIsAlive == false)                                  // If it's dead...
            {
                // Whole seconds before this frame's increment. Comparing them with the value after
                // it finds the frame where a new second starts, so the tick plays once per second.
                int secondsBefore = (int)mTimeSinceDeath;
                mTimeSinceDeath += (float)gameTime.ElapsedGameTime.TotalSeconds;    // Increment time until spawn

                // Only ticks during the 5 second wait, and only when some factory can still take
                // the respawn.
                if (secondsBefore != (int)mTimeSinceDeath && mTimeSinceDeath < Settings.PlayerRespawnTime)
                {
                    if (Globals.mFactories[0].bIsAlive || Globals.mFactories[1].bIsAlive)
                    {
                        Sounds.PlayCue(Sounds.Player.SpawnTick);                 // Tick every second while the player is waiting on spawning
                        Globals.mCountDownResizingFader.FadeIn();
                    }
                }
                
                if (mTimeSinceDeath >= Settings.PlayerRespawnTime)
                {
                    // With both factories destroyed the player stays dead, and mTimeSinceDeath
                    // keeps growing past 5.
                    if (Globals.mFactories[0].bIsAlive || Globals.mFactories[1].bIsAlive)
                    {
                        // Determine where the player will come back to life first, or if he can't come back to life
                        Factory f = null;

                        // When both factories are alive, Next(0, 2) returns 0 or 1, so either one
                        // can be picked.
                        if (Globals.mFactories[0].bIsAlive && Globals.mFactories[1].bIsAlive)
                            f = Globals.mFactories[GameCore.mRandom.Next(0, 2)];
                        else if (Globals.mFactories[0].bIsAlive)
                            f = Globals.mFactories[0];
                        else
                            f = Globals.mFactories[1];

                        Health = mMaxHealth;
                        mPosition.X = f.mPosition.X;                    // Move the player to wherever the previous factory was for on the X axis

                        bIsAlive = true;                                // Tell the game the player is alive once again

                        Vector2 screenLocation = GameCore.mCamera.WorldToScreenLocation(mPosition);
                        Globals.mShockWaveParticleSystem.AddParticles(screenLocation, this, 2, 1.0f, new Color(0, 255, 0));  // Cheap trick to create a shockwave

                        Sounds.PlayCue(Sounds.Player.Spawn);
                        SensorXNAGamePad.SetVibration(mPlayerIndex, 1.0f, 1.0f, 0.5f);
                    }
                }

                // While dead, skip all movement, input and shield handling below.
                return;
            }

            // Update the ship

            // If input is disabled, stop the ship from moving, otherwise check for user input
            if (bUpdateInput)
                UpdateInput(gameTime);
            else
                UpdateThrust(0);
            
            if (bIsShieldActive)
            {
                // An active shield drains 50 energy a second on top of the 25 paid to raise it, so
                // 100 energy holds it for about 1.5 seconds.
                mEnergy -= 50.0f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (mEnergy <= 0)
                {
                    mEnergy = 0;
                    bIsShieldActive = false;
                    bIsDamageable = true;
                }
                
            }
            // Shield radius grows or shrinks at 7.5 per second, so a full change between 0 and 1
            // takes about 0.13 seconds.
            if (bIsShieldActive)
            {
                if (mShieldPercentage < 1.0f)
                {
                    mShieldPercentage += Settings.PlayerShieldOpenSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (mShieldPercentage > 1.0f)
                        mShieldPercentage = 1.0f;
                }
            }
            else
            {
                if (mShieldPercentage > 0)
                {
                    mShieldPercentage -= Settings.PlayerShieldOpenSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (mShieldPercentage < 0)
                        mShieldPercentage = 0;
                }
            }

            // Collision radius runs from 2 with no shield to 12 with a full shield, so a raised
            // shield catches hits over a much wider area.
            ObjectBoundingRadiusPercentage = 2.0f + mShieldPercentage * 10.0f;

            // Ensure that the acceleration doesn't go over the maximum
            if (mAcceleration.Length() > mMaxAcceleration)
                mAcceleration = UtilityFunctions.ScaleVectorToLength(mAcceleration, mMaxAcceleration);

            // Ensure that the velocity doesn't go over the maximum
            if (mVelocity.Length() > mMaxVelocity)
                mVelocity = UtilityFunctions.ScaleVectorToLength(mVelocity, mMaxVelocity);

            // If acceleration is 0, slow the object down by 29% every frame
            if (mAcceleration.X == 0)
                mVelocity *= 0.71f;

            // If the velocity is about 0, we can set it to 0 to save processing power
            if (mVelocity.LengthSquared() <= 0.0001f)
                mVelocity = Vector3.Zero;

            // Movement is clamped and damped above before the base class integrates it.
            base.Update(gameTime);

            // Slightly tilt the ship left or right based on its left/right velocity
            mRotation.Z = mVelocity.X * 0.0005f;

            // Aim the turrets left/right based on velocity as well
            mLeftGun.Angle = mVelocity.X * 0.0005f;
            mRightGun.Angle = mVelocity.X * 0.0005f;

            // Is the player too far left or right?  Keep him on the screen
            float screenRightEdge = Settings.PlayerRightXBounds;
            float screenLeftEdge = Settings.PlayerLeftXBounds;

            if (mPosition.X > screenRightEdge)
            {
                mPosition.X = screenRightEdge;
                // Bounce off the edge at half speed in the opposite direction.
                mVelocity *= -0.5f;

                // Play bump sound if it isn't already playing
                if (SensorXNAGamePad.GetLeftMotorVibration(mPlayerIndex) <= 0)
                    SensorXNAGamePad.SetVibration(mPlayerIndex, 0.4f, 0.4f, 0.08f);
            }
            else if (mPosition.X < screenLeftEdge)
            {
                mPosition.X = screenLeftEdge;
                mVelocity *= -0.5f;

                // Play bump sound if it isn't already playing
                if (SensorXNAGamePad.GetLeftMotorVibration(mPlayerIndex) <= 0)
                    SensorXNAGamePad.SetVibration(mPlayerIndex, 0.4f, 0.4f, 0.08f);
            }

            // Give the player a small tilt / bob up/down
            mHoverOffset.X = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2.7f);
            mHoverOffset.Y = (float)Math.Cos(gameTime.TotalGameTime.TotalSeconds * 2.0f);
            // Sine and cosine at different rates trace a wandering loop, scaled to at most 0.3 on
            // each axis.
            mHoverOffset *= mMaxHoverLength;

            mLeftGun.Update(gameTime);
            mRightGun.Update(gameTime);

            // Below 30% of maximum health, the timer fires a red pulse and a beep once per second.
            if (Health / mMaxHealth < 0.3f)                                                 // Play a beep every second when the player is low health
            {
                if (fLowHealthTickTimer > 0)
                    fLowHealthTickTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                else
                {
                    fLowHealthTickTimer = 1.0f;
                    Globals.mShockWaveParticleSystem.AddParticles(ScreenLocation, this, 0.4f, 0.5f, new Color(255, 25, 25, 160));
                    Sounds.PlayCue(Sounds.Player.LowHealth);
                }
            }
        }
        
        public void UpdateInput(GameTime gameTime)
        {
            float Resources = Globals.mResources;
            // Each player draws on their own resource pool and build slot, chosen by comparing
            // against the global mPlayer2.
            if (this == Globals.mPlayer2)
                Resources = Globals.mResources2;

            int ActiveBuildSlot = Globals.mActiveBuildSlot;      // Used to determine if your beam is touching a tower or not
            if (this == Globals.mPlayer2)
                ActiveBuildSlot = Globals.mActiveBuildSlot2;

            bool bTouchingTower = false;

            #region Repair
            bRepairing = false;                                     // I think this is the only place this should be reset to false
            if (SensorXNAGamePad.GetCurrentGamePadState(mPlayerIndex).Buttons.Y == ButtonState.Pressed || SensorXNAKeyboard.IsKeyDown(Keys.R))
            {
                // Only slots 0 to 8 are checked, and any other value means the beam isn't over a
                // tower.
                if (ActiveBuildSlot >= 0 && ActiveBuildSlot <= 8)
                {
                    // Repair needs at least this frame's cost, 5 resources a second, and heals 15
                    // health a second. Only a damaged tower costs anything.
                    if (Resources > Settings.PlayerTowerRepairCost * (float)gameTime.ElapsedGameTime.TotalSeconds)
                    {
                        TowerBase t = Globals.mTowers[ActiveBuildSlot];
                        if (t != null)
                        {
                            if (t.Health < t.mMaxHealth)
                            {
                                t.Health += Settings.PlayerTowerRepairRate * (float)gameTime.ElapsedGameTime.TotalSeconds;
                                if (this == Globals.mPlayer2)
                                    Globals.mResources2 -= Settings.PlayerTowerRepairCost * (float)gameTime.ElapsedGameTime.TotalSeconds;
                                else
                                    Globals.mResources -= Settings.PlayerTowerRepairCost * (float)gameTime.ElapsedGameTime.TotalSeconds;

                                bTouchingTower = true;
                                bRepairing = true;
                            }
                        }
                    }
                }
            }
            #endregion

            #region Leech
            bool bTouchingLeech = false;
            bLeeching = false;
            // Repair and leech never both run in the same frame.
            if (bTouchingTower == false)                            // Only leech if repair is off. Priority goes to repair if it is on.
            {
                if (SensorXNAGamePad.GetCurrentGamePadState(mPlayerIndex).Buttons.X == ButtonState.Pressed || SensorXNAKeyboard.IsKeyDown(Keys.F))
                {
                    if (this == Globals.mPlayer2)
                        Globals.mResources2 += Settings.PlayerResourceHarvestRate * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    else
                        Globals.mResources += Settings.PlayerResourceHarvestRate * (float)gameTime.ElapsedGameTime.TotalSeconds;

                    bLeeching = true;
                    bTouchingLeech = true;
                }
            }
            #endregion

            #region Movement
            if (bTouchingTower == false && bTouchingLeech == false)                 // Movement only enabled if we're not leeching or healing so they can actually leech/heal
            {
                // Update the player's thrust
                if (SensorXNAKeyboard.IsKeyDown(Keys.A))
                    UpdateThrust(-1.0f);
                else if (SensorXNAKeyboard.IsKeyDown(Keys.D))
                    UpdateThrust(1.0f);
                else
                    UpdateThrust(0);

                // Poll the thumbstick, which will override keyboard input if the user is using a controller
                GamePadState state = SensorXNAGamePad.GetCurrentGamePadState(mPlayerIndex);
                float thumbX = state.ThumbSticks.Left.X;

                // A thumbstick reading that isn't zero replaces the keyboard thrust; the analog
                // value scales the thrust.
                if (thumbX != 0)
                    UpdateThrust(thumbX);
            }
            else
                UpdateThrust(0);
            #endregion

            #region Shooting
            if (bTouchingTower == false && bTouchingLeech == false)         // No shooting when doing an action where you can't move
            {
                if (SensorXNAKeyboard.IsKeyDown(Keys.Space) || SensorXNAMouse.IsLeftMouseButtonDown ||
                    SensorXNAGamePad.CurrentState[(int)mPlayerIndex].Buttons.B == ButtonState.Pressed ||
                    SensorXNAGamePad.CurrentState[(int)mPlayerIndex].Triggers.Right > 0.5f)
                {
                    // Fire!
                    Shoot();
                }
            }
            #endregion

            #region Shield
            Microsoft.Xna.Framework.Input.GamePadState shieldPadState = SensorXNAGamePad.GetCurrentGamePadState(mPlayerIndex);
            // Holding the trigger keeps the shield up, and letting go drops it at once, so nothing
            // is refunded.
            if (shieldPadState.Triggers.Left > 0.5f || SensorXNAKeyboard.IsLeftControlDown)
            {
                if (bIsShieldActive == false && mEnergy >= 25.0f)
                {
                    mEnergy -= 25.0f;
                    bIsShieldActive = true;
                    bIsDamageable = false;
                    bShieldJustUsedWithoutEnoughEnergy = false;
                }
                else
                {
                    Microsoft.Xna.Framework.Input.GamePadState currentPadState = SensorXNAGamePad.GetCurrentGamePadState(mPlayerIndex);
                    if (currentPadState.Triggers.Left > 0.5f)
                    {
                        // The not-enough-energy flag is raised only on the frame the trigger
                        // crosses 0.5, so the error shows once per press instead of every frame.
                        if (SensorXNAGamePad.GetPreviousGamePadState(mPlayerIndex).Triggers.Left <= 0.5f)
                        {
                            bShieldJustUsedWithoutEnoughEnergy = true;
                        }
                        else
                        {
                            bShieldJustUsedWithoutEnoughEnergy = false;
                        }
                    }
                    else
                    {
                        bShieldJustUsedWithoutEnoughEnergy = false;
                    }
                }
            }
            else
            {
                bShieldJustUsedWithoutEnoughEnergy = false;
                bIsShieldActive = false;
                bIsDamageable = true;
            }
            #endregion

            #region Special
            bSpecialJustUsed = false;
            // If the player activated the shield special, then make sure it de-activates after 15 seconds
            if (Globals.mSpecialShieldObject.bIsCollideable && mPlayerThatActivatedShield == this)
            {
                mTimeSinceShieldSpecialActivated += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (mTimeSinceShieldSpecialActivated >= Settings.ShieldSpecialDuration)
                {
                    Globals.mSpecialShieldObject.bIsCollideable = false;

                    // Stop the controller from rumbling
                    SensorXNAGamePad.SetVibration(mPlayerIndex, 0.5f, 0.5f, 0.35f);
                }
            }

            if (SensorXNAGamePad.WasRightShoulderJustPressed(mPlayerIndex) || SensorXNAKeyboard.WasKeyJustPressed(Keys.RightControl))
            {
                // Every special costs 500 energy. Without enough, this frame raises the error flag
                // instead.
                if (mEnergy >= Settings.PlayerSpecialEnergyCost)
                {
                    mEnergy -= Settings.PlayerSpecialEnergyCost;
                    bSpecialJustUsed = true;
                    mLastSpecialUsed = mSelectedSpecial;
                    mTimeSinceLastSpecialUsed = 0;

                    if (mSelectedSpecial == PlayerSpecial.KillAllEnemies)
                    {
                        TriggerNukeSpecial();
                    }
                    else if (mSelectedSpecial == PlayerSpecial.RegenAllTowers)
                    {
                        // Get both towers to regenerate 50% of their health over 5 seconds
                        Vector2 screenLocation = GameCore.mCamera.WorldToScreenLocation(mPosition);
                        Globals.mShockWaveParticleSystem.AddParticles(screenLocation, this, 10.0f, 3.0f, new Color(0, 100, 0));

                        for (int i = 0; i < Globals.mTowers.Length; i++)
                        {
                            TowerBase t = Globals.mTowers[i];
                            if (t != null)
                            {
                                // Adds half the tower's maximum health to its regeneration pool at
                                // 10 per second. For example, maximum health 100 adds 50, which
                                // takes 5 seconds.
                                t.mRegenPool += t.mMaxHealth * Settings.TowerRegenSpecialAmount;
                                t.mRegenSpeed = Settings.TowerRegenSpecialSpeed;
                            }
                        }

                        SensorXNAGamePad.SetVibration(mPlayerIndex, 0.5f, 0.5f, 0.5f);
                    }
                    else if (mSelectedSpecial == PlayerSpecial.ShieldAll)
                    {
                        // Enable the special shield object

                        mTimeSinceShieldSpecialActivated = 0;
                        Globals.mSpecialShieldObject.bIsCollideable = true;
                        mPlayerThatActivatedShield = this;       // When the shield special expires it will be this person that needs it to end

                        SensorXNAGamePad.SetVibration(mPlayerIndex, 0.5f, 0.5f, 0.35f);
                    }

                    bSpecialJustUsedWithoutEnoughEnergy = false;
                }
                else
                    bSpecialJustUsedWithoutEnoughEnergy = true;
            }
            else
                bSpecialJustUsedWithoutEnoughEnergy = false;

            if (SensorXNAGamePad.WasLeftShoulderJustPressed(mPlayerIndex) || SensorXNAKeyboard.WasKeyJustPressed(Keys.LeftAlt))
            {
                // Cycles backward through specials 2, 1, 0 and then wraps back to 2, so this
                // assumes there are three specials before Count.
                int nextSpecial = (int)mSelectedSpecial;
                nextSpecial--;
                if (nextSpecial < 0)
                    nextSpecial = 2;

                mSelectedSpecial = (PlayerSpecial)nextSpecial;
            }
            #endregion
            
        }
        
        /// <summary>
        /// Sets off a bunch of bombs. Used by the special "nuke", but pulled out so that cheat
        /// codes could hit it as well
        /// </summary>
        public void TriggerNukeSpecial()
        {
            bSpecialJustUsed = true;
            mLastSpecialUsed = PlayerSpecial.KillAllEnemies;
            mTimeSinceLastSpecialUsed = 0;

            // Every enemy on the field, except Bosses, die.  Bosses take 25% hit
            for (int i = 0; i < EnemyManager.mEnemyShips.Count; i++)
            {
                EnemyShip e = EnemyManager.mEnemyShips[i];

                // Not really fair, non-bosses die and boss takes 25% hit
                if (e is Boss)
                    e.TakeDamage(e.mMaxHealth * 0.25f, this);
                else
                    e.Destroy();
            }

            // Destroy all napalm as well
            // (hacky way to turn off the napalm system from firing corpses)
            foreach (Projectile x in ProjectileManager.mActiveEnemyProjectiles)
            {
                // Napalm bombs are stopped from spawning fire while the nuke clears them, then the
                // flag is restored.
                if (x is NapalmBomb)
                    (x as NapalmBomb).bSpawnFire = false;

                x.DestroyProjectile();

                if (x is NapalmBomb)
                    (x as NapalmBomb).bSpawnFire = true;
            }

            SensorXNAGamePad.SetVibration(mPlayerIndex, 1.0f, 1.0f, 2.0f);
            Sounds.PlayCue(Sounds.Special.Activate);
        }

        private void Shoot()
        {
            if (mLeftGun.bCanShoot)
                Sounds.PlayCue(Sounds.Player.Fire);

            // Guns fire from the bobbing position that is drawn; the offset is undone right after
            // so movement isn't affected.
            mPosition += mHoverOffset;

            mLeftGun.Shoot();
            mRightGun.Shoot();

            mPosition -= mHoverOffset;
        }

        public override float TakeDamage(float DamageAmount, GameObject damagingObject)
        {
            float ReturnValue = base.TakeDamage(DamageAmount, damagingObject);
            // Death is checked first, so a killing blow always gets the strongest rumble, whatever
            // its size.
            if (ReturnValue > 0.0f && bIsAlive == false)
            {
                // You are ded
                SensorXNAGamePad.SetVibration(mPlayerIndex, 1.0f, 1.0f, 1.0f);
            }
            else if (ReturnValue > 20.0f)
            {
                // You're moderately f**ked
                SensorXNAGamePad.SetVibration(mPlayerIndex, 1.0f, 1.0f, 0.5f);
            }
            else if (ReturnValue > 10.0f)
            {
                // You're slightly f**ked
                SensorXNAGamePad.SetVibration(mPlayerIndex, 0.75f, 0.75f, 0.35f);
            }
            else if (ReturnValue > 0)
            {
                // A little f**ked
                SensorXNAGamePad.SetVibration(mPlayerIndex, 0.5f, 0.5f, 0.25f);

            }

            return ReturnValue;
        }

        public override void Draw()
        {
            if (bIsAlive == true)
            {
                mPosition += mHoverOffset;
                base.Draw();
                mPosition -= mHoverOffset;
            }
        }

        /// <summary>
        /// Added for the "player special shield" which draws @ DrawOrder = 255 instead of the normal 0 shown in the base.Draw function;
        /// </summary>
        public void DrawShield()
        {
            // No shield = no draw
            if (mShieldPercentage == 0)
                return;

            // Draw the shield texture over the player if the shield is enabled (as the scale changes)
            Vector2 loc = GameCore.mCamera.WorldToScreenLocation(mPosition
                + mHoverOffset, false);
            // The drawn size tracks the collision radius, from 54 pixels with no shield to 324
            // with a full one; the alpha fades with mShieldPercentage.
            float radius = ObjectBoundingRadiusPercentage * 27.0f;
            Rectangle shieldRect = new Rectangle(
                (int)(loc.X - radius / 2.0f), (int)(loc.Y - radius / 2.0f),
                (int)radius, (int)radius);
            GameCore.mSpriteBatch.Draw(mShieldTexture, shieldRect,
                new Color(0, 0, 255, (byte)(mShieldPercentage * 255)));
        }
    }
}
