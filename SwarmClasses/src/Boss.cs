using System;
using System.Collections.Generic;
using System.Linq;
using GameGlobals;
using Microsoft.Xna.Framework;
using LorlaRix;
using Microsoft.Xna.Framework.Graphics;

namespace SwarmClasses
{
    /// <summary>
    /// Boss ship with six homing missile turrets and three lasers; it drifts between random points
    /// and explodes for five seconds before it dies.
    /// </summary>
    public class Boss : EnemyShip
    {
        public Turret mHomingTurretLeftTop;
        public Turret mHomingTurretLeftMiddle;
        public Turret mHomingTurretLeftBottom;

        public Turret mHomingTurretRightTop;
        public Turret mHomingTurretRightMiddle;
        public Turret mHomingTurretRightBottom;

        public LaserTurret mLaserTurretTopLeft;
        public LaserTurret mLaserTurretTopRight;
        public LaserTurret mLaserTurretBottom;

        public bool bIsDestructionStarted = false;
        public float mTimeSinceDestructionStarted = 0;
        public float mTimeSinceSpawned = 0;

        /// <summary>
        /// The list holds the same six turrets as the named fields, so loops and the fields always
        /// refer to the same objects.
        /// </summary>
        public List<Turret> mHomingTurrets = new List<Turret>(6); //6 homing missile turrets
        public List<LaserTurret> mLaserTurrets = new List<LaserTurret>(3); //2 top, 1 bottom

        protected Boss(EnemyConfig config) : base(config)
        {
            // Moves the main turret inherited from EnemyShip to the bottom of the boss model.
            mTurret.mPosition = new Vector3(0, -16, 0);

            // The first shots are not staggered at random, so each side fires as soon as it is
            // reloaded.
            mHomingTurretLeftTop = new Turret(this, ObjectOwner.Enemy, ProjectileClass.HomingMissile);
            mHomingTurretLeftTop.mPosition = new Vector3(-22, 8, 0);
            mHomingTurretLeftTop.bRandomizeFirstShot = false;
            mHomingTurretLeftTop.bCanShoot = true;
            mHomingTurretLeftTop.mMuzzleVelocity = 25;

            mHomingTurretLeftMiddle = new Turret(this, ObjectOwner.Enemy, ProjectileClass.HomingMissile);
            mHomingTurretLeftMiddle.mPosition = new Vector3(-22, -2, 0);
            mHomingTurretLeftMiddle.bRandomizeFirstShot = false;
            mHomingTurretLeftMiddle.bCanShoot = true;
            mHomingTurretLeftMiddle.mMuzzleVelocity = 25;

            mHomingTurretLeftBottom = new Turret(this, ObjectOwner.Enemy, ProjectileClass.HomingMissile);
            mHomingTurretLeftBottom.mPosition = new Vector3(-22, -11, 0);
            mHomingTurretLeftBottom.bRandomizeFirstShot = false;
            mHomingTurretLeftBottom.bCanShoot = true;
            mHomingTurretLeftBottom.mMuzzleVelocity = 25;

            mHomingTurretRightTop = new Turret(this, ObjectOwner.Enemy, ProjectileClass.HomingMissile);
            mHomingTurretRightTop.mPosition = new Vector3(22, 8, 0);
            mHomingTurretRightTop.bRandomizeFirstShot = false;
            mHomingTurretRightTop.bCanShoot = true;
            mHomingTurretRightTop.mMuzzleVelocity = 25;

            mHomingTurretRightMiddle = new Turret(this, ObjectOwner.Enemy, ProjectileClass.HomingMissile);
            mHomingTurretRightMiddle.mPosition = new Vector3(22, -2, 0);
            mHomingTurretRightMiddle.bRandomizeFirstShot = false;
            mHomingTurretRightMiddle.bCanShoot = true;
            mHomingTurretRightMiddle.mMuzzleVelocity = 25;

            mHomingTurretRightBottom = new Turret(this, ObjectOwner.Enemy, ProjectileClass.HomingMissile);
            mHomingTurretRightBottom.mPosition = new Vector3(22, -11, 0);
            mHomingTurretRightBottom.bRandomizeFirstShot = false;
            mHomingTurretRightBottom.bCanShoot = true;
            mHomingTurretRightBottom.mMuzzleVelocity = 25;

            mHomingTurrets.Add(mHomingTurretLeftTop);
            mHomingTurrets.Add(mHomingTurretLeftMiddle);
            mHomingTurrets.Add(mHomingTurretLeftBottom);
            mHomingTurrets.Add(mHomingTurretRightTop);
            mHomingTurrets.Add(mHomingTurretRightMiddle);
            mHomingTurrets.Add(mHomingTurretRightBottom);

            mLaserTurretTopLeft = new LaserTurret(this, ObjectOwner.Enemy);
            mLaserTurretTopLeft.mPosition = new Vector3(-5, 2, 0);
            mLaserTurretTopLeft.bRandomizeFirstShot = false;
            mLaserTurretTopLeft.bCanShoot = true;

            mLaserTurretTopRight = new LaserTurret(this, ObjectOwner.Enemy);
            mLaserTurretTopRight.mPosition = new Vector3(5, 2, 0);
            mLaserTurretTopRight.bRandomizeFirstShot = false;
            mLaserTurretTopRight.bCanShoot = true;

            mLaserTurretBottom = new LaserTurret(this, ObjectOwner.Enemy);
            mLaserTurretBottom.mPosition = new Vector3(0, -5, 0);
            mLaserTurretBottom.bRandomizeFirstShot = false;
            mLaserTurretBottom.bCanShoot = true;

            mLaserTurrets.Add(mLaserTurretTopLeft);
            mLaserTurrets.Add(mLaserTurretTopRight);
            mLaserTurrets.Add(mLaserTurretBottom);

            // Registers itself as the one boss in the game; the field is cleared again when the
            // death sequence ends.
            Globals.mBoss = this;

            // Spawn point in world units, well above the area the boss roams in.
            mPosition = new Vector3(0, 175, 0);
        }

        /// <summary>
        /// Does the same as Destroy: only starts the death sequence and stops the lasers,
        /// and the ship stays alive until the sequence ends.
        /// </summary>
        public override void Disable()
        {
            bIsDestructionStarted = true;
            mLaserTurretTopLeft.mLaser.StopShooting();
            mLaserTurretTopRight.mLaser.StopShooting();
            mLaserTurretBottom.mLaser.StopShooting();
        }

        public override void Destroy()
        {
            bIsDestructionStarted = true;
            mLaserTurretTopLeft.mLaser.StopShooting();
            mLaserTurretTopRight.mLaser.StopShooting();
            mLaserTurretBottom.mLaser.StopShooting();
        }

        public override void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\boss");
            ObjectScale = 0.5f;

            // Brightens both lights on every mesh of the boss model; values above 1 overexpose the
            // model on purpose.
            foreach (ModelMesh mesh in ObjectModel.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    BasicEffect basicEffect = effect;

                    basicEffect.DirectionalLight0.DiffuseColor = new Vector3(3f, 3f, 3f);
                    basicEffect.DirectionalLight0.SpecularColor = new Vector3(2f, 2f, 2f);
                    basicEffect.DirectionalLight1.DiffuseColor = new Vector3(2.5f, 2.5f, 2.5f);
                    basicEffect.DirectionalLight1.SpecularColor = new Vector3(2f, 2f, 2f);
                }
            }
        }

        /// <summary>
        /// Returns null for any config that is not of the Boss class.
        /// </summary>
        public static Boss CreateFromConfig(EnemyConfig config)
        {
            if (config.mEnemyShipClass == EnemyShipClass.Boss)
            {
                Boss boss = new Boss(config);

                // No path, so Update's random wandering decides where the boss goes.
                boss.mPath = null;

                return boss;
            }

            return null;
        }

        public override float TakeDamage(float DamageAmount, GameObject damagingObject)
        {
            // Hits from the player or the player's objects give each player 5% of the damage as
            // energy, unless a special was used within the last quarter second.
            if (damagingObject is Damageable &&
                    Globals.mPlayerObjects.Contains(damagingObject as Damageable) &&
                    Globals.mPlayer.mTimeSinceLastSpecialUsed > 0.25f) //player shouldn't accumulate energy when they have just used a special; otherwise they'd basically have infinite special capacity
            {
                if (Globals.mPlayer2 == null || Globals.mPlayer2.mTimeSinceLastSpecialUsed > 0.25f)
                {
                    Globals.mPlayer.mEnergy += DamageAmount * 0.05f;
                    if (Globals.mPlayer2 != null) Globals.mPlayer2.mEnergy += DamageAmount * 0.05f;
                }
            }
            return base.TakeDamage(DamageAmount, damagingObject);
        }

        public override void Update(GameTime gameTime)
        {
            mTimeSinceSpawned += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (!IsDisabled)
            {
                // The spikes bone turns about 0.12 radians a second, clockwise, and stops once the
                // boss is disabled.
                ObjectModel.Bones["spikes1"].Transform *= Matrix.CreateRotationZ((float)gameTime.ElapsedGameTime.TotalMilliseconds * -0.002f);
            }

            if (!bIsDestructionStarted)
            {
                if (mTargetPosition == null)
                {
                    // Chooses a new wander target in X -120..120, Y 50..110; a target counts as
                    // reached within 10 units on each axis.
                    mTargetPosition = new Vector3(UtilityFunctions.GenerateRandomBetween(-120, 120), UtilityFunctions.GenerateRandomBetween(50, 110), 0);
                }
                else //we're nearing the target position we selected
                {
                    if (UtilityFunctions.IsWithinTolerance(mPosition.X, mTargetPosition.Value.X, 10f) &&
                        UtilityFunctions.IsWithinTolerance(mPosition.Y, mTargetPosition.Value.Y, 10f))
                    {
                        mTargetPosition = null;
                    }
                }
            }
            else //destruction is started, we need to have explosions
            {
                if (bIsAlive)
                {
                    mTimeSinceDestructionStarted += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // About one frame in ten spawns a small explosion at a random point on the
                    // boss.
                    if (GameCore.mRandom.Next(0, 10) == 0)
                    {
                        float randomAngle = (float)GameCore.mRandom.NextDouble() * 2 * (float)Math.PI;
                        float randomMagnitude = (float)GameCore.mRandom.NextDouble() * ObjectBoundingSphere.Radius;

                        Vector3 offset = Vector3.Transform(new Vector3(randomMagnitude, 0, 0), Matrix.CreateRotationZ(randomAngle));

                        Vector2 particlePosition = GameCore.mCamera.WorldToScreenLocation(mPosition + offset);

                        // Halves the radius so the explosion particles come out smaller, then
                        // doubles it back; both lines must stay together.
                        ObjectBoundingRadiusPercentage *= 0.5f;
                        Globals.mExplosionSystem.AddParticles(particlePosition, this, 0.45f, 0.6f);
                        Globals.mExplosionSmokeSystem.AddParticles(particlePosition, this, 0.5f, 0.5f);
                        ObjectBoundingRadiusPercentage *= 2.0f;

                        Sounds.PlayCue(Sounds.Enemy.Destroyed);
                    }

                    // After five seconds of exploding the rewards are given out, the final blast
                    // and the nuke are triggered, and the boss is removed.
                    if (mTimeSinceDestructionStarted > 5f)
                    {
                        Globals.mBoss = null;

                        // Energy is given only when a tower or player landed the last hit, and it
                        // is capped at PlayerMaxEnergy.
                        if (mLastDamagingObject is TowerBase ||
                            mLastDamagingObject is Player)
                        {
                            Globals.mPlayer.mEnergy += mEnergyValue;
                            if (Globals.mPlayer2 != null) Globals.mPlayer2.mEnergy += mEnergyValue;

                            if (Globals.mPlayer.mEnergy > Settings.PlayerMaxEnergy)
                            {
                                Globals.mPlayer.mEnergy = Settings.PlayerMaxEnergy;
                            }
                            if (Globals.mPlayer2 != null && Globals.mPlayer2.mEnergy > Settings.PlayerMaxEnergy)
                            {
                                Globals.mPlayer2.mEnergy = Settings.PlayerMaxEnergy;
                            }
                        }
                        Globals.mScore += mScoreValue;
                        if (Globals.mPlayer2 == null)
                        {
                            Globals.mResources += mResourceValue;
                        }
                        else
                        {
                            // With two players each gets 60% of the resources, so together they
                            // earn 120%.
                            Globals.mResources += mResourceValue * 0.6f;
                            Globals.mResources2 += mResourceValue * 0.6f;
                        }

                        if (mFormation != null) mFormation.RemoveShipFromFormation(this);

                        Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);
                        Globals.mExplosionSystem.AddParticles(Globals.mGlobalVector2, this, 0.45f, 0.6f);
                        Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this, 0.5f, 0.5f);

                        Sounds.PlayCue(Sounds.Enemy.Destroyed);

                        Globals.mPlayer.TriggerNukeSpecial();

                        bIsAlive = false;
                    }
                }

            }

            // Movement and the base update stop once the death sequence starts.
            if (!bIsDestructionStarted && bIsAlive)
                base.Update(gameTime);
        }

        public override void UpdateTurret(GameTime gameTime)
        {
            if (!bIsDestructionStarted && bIsAlive)
            {
                base.UpdateTurret(gameTime);

                for (int i = 0; i < mHomingTurrets.Count; ++i)
                {
                    Turret turret = mHomingTurrets[i];
                    UpdateTargeting(turret);
                    turret.Update(gameTime);
                }

                // The lasers only switch target while laser 0 is not firing, and all three copy
                // its target so their beams line up.
                if (!mLaserTurrets[0].mLaser.IsShooting)
                {
                    UpdateTargeting(mLaserTurrets[0]);

                    mLaserTurrets[2].TargetObject = mLaserTurrets[1].TargetObject = mLaserTurrets[0].TargetObject;
                }
                for (int i = 0; i < mLaserTurrets.Count; ++i)
                {
                    LaserTurret turret = mLaserTurrets[i];
                    turret.Update(gameTime);
                }
            }
        }

        public override void ShootTurret()
        {
            if (!bIsDestructionStarted && bIsAlive)
            {
                base.ShootTurret();

                for (int i = 0; i < mHomingTurrets.Count; ++i)
                {
                    Turret turret = mHomingTurrets[i];
                    // Left turrets face +90 degrees and right turrets -90, which points each side
                    // outward.
                    if (turret.mPosition.X < 0)
                    {
                        turret.Angle = (float)Math.PI / 2;
                    }
                    else
                    {
                        turret.Angle = -(float)Math.PI / 2;
                    }
                    turret.Shoot();
                }

                for (int i = 0; i < mLaserTurrets.Count; ++i)
                {
                    LaserTurret turret = mLaserTurrets[i];
                    turret.Shoot();
                }
            }
        }

        public override void Draw()
        {
            // Wrap addressing is set for the boss textures before drawing.
            GameCore.mGraphics.GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
            GameCore.mGraphics.GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Wrap;
            GameCore.mGraphics.GraphicsDevice.SamplerStates[0].AddressW = TextureAddressMode.Wrap;

            if (!bIsDestructionStarted)
            {
                GameCore.mGraphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;

                // The model is drawn opaque; the laser beams are then drawn blended and without
                // depth, so the hull never hides them.
                base.Draw();

                GameCore.mGraphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = false;
                GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferEnable = false;
                for (int i = 0; i < mLaserTurrets.Count; ++i)
                {
                    LaserTurret turret = mLaserTurrets[i];
                    turret.mLaser.Draw();
                }
                GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                GameCore.mGraphics.GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
            }
            else
            {
                Vector3 oldPosition = mPosition;

                // The draw position shakes by up to 1 unit on each axis while the boss explodes,
                // and the real position is put back straight after drawing.
                mPosition += new Vector3((float) GameCore.mRandom.NextDouble()*2 - 1, (float) GameCore.mRandom.NextDouble()*2 - 1, 0);

                GameCore.mGraphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;

                base.Draw();

                GameCore.mGraphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;

                mPosition = oldPosition;
            }


        }
    }
}
