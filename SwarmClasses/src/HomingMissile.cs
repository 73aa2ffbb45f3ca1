using System;
using System.Linq;

using GameGlobals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;

namespace SwarmClasses
{
    // A slightly more sophisticated missile
    public class HomingMissile : Missile
    {
        /// <summary>
        /// Forward-slash path, unlike the backslash paths used elsewhere.
        /// </summary>
        public const string DefaultModel = "Content/Models/homingmissile";
        /// <summary>
        /// Null or a dead target makes Update search again each frame until one is found.
        /// </summary>
        public GameObject mTargetObject;


        #region Object Overrides

        // Get
        public override ProjectileClass ProjectileClass
        {
            get
            {
                return GameGlobals.ProjectileClass.HomingMissile;
            }
        }



        // How fast the missile can turn towards its target
        public float RotationSpeed
        {
            get
            {
                // Turn rate of 100 degrees per game second; at 60 updates a second that is about
                // 1.67 degrees per update.
                return MathHelper.ToRadians(100f);
            }
        }


                
        #endregion






        #region Projectile Overrides
        #region Update function

        // Our version of the update function causes the missile to home in
        // towards an enemy.  Yoink!
        public override void Update(GameTime gameTime)
        {
            // If we still have a target and it is still alive, head towards it
            if (mTargetObject != null && mTargetObject.bIsAlive)
            {
                // how much should it rotate each (game) second to head towards the target?
                // the current angle is already between -PI and PI so no need to UtilityFunctions.ClampAngle it
                float currentAngle = this.mRotation.Z;

                // Result is discarded; the call changes no state shown here.
                UtilityFunctions.Vector2ToVector3(UtilityFunctions.GetVectorOfAngle(currentAngle));

                // get the angle needed
                Vector2 displacementToTarget = UtilityFunctions.Vector3ToVector2(mTargetObject.mPosition - mPosition);
                // Target direction uses only X and Y, so homing is planar and ignores Z
                // separation.
                float needAngle = UtilityFunctions.GetAngleOfVector(displacementToTarget);

                // how far can it rotate this update?
                float newAngle = UtilityFunctions.MoveAngle(RotationSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds, currentAngle, needAngle);
                // because the model was upside down, rotate 90 degrees
                this.mRotation.Z = newAngle - MathHelper.PiOver2;

                // Turn the missile's velocity towards the target
                float angleChange = newAngle - currentAngle;
                // Rotating velocity by the same step keeps speed unchanged while turning toward
                // the target.
                mVelocity = Vector3.Transform(mVelocity, Matrix.CreateRotationZ(angleChange));
            }
            // Otherwise, find the closest target
            else
            {
                // Distances are squared, so this start value admits targets up to 10000 units
                // away.
                float closestDistance = 100000000f;
                GameObject closestTargetObject = null;

                // If the missile is player owned, search the list of enemies
                if (mOwner == ObjectOwner.Player)
                {
                    for (int i = 0; i < EnemyManager.mEnemyShips.Count; ++i)
                    {
                        EnemyShip enemyShip = EnemyManager.mEnemyShips[i];
                        // Player missiles ignore enemies outside the view, unlike enemy missiles,
                        // which consider towers regardless of view.
                        if (enemyShip.IsTargetable && !enemyShip.IsDisabled && enemyShip.IsInViewFrustum)
                        {
                            // Compute the distance to the target
                            Vector3 difference = enemyShip.mPosition - mPosition;
                            float distance = difference.LengthSquared();

                            // Update the closest distance
                            if (distance < closestDistance)
                            {
                                closestDistance = distance;
                                closestTargetObject = enemyShip;
                            }
                        }
                    }
                }

                // If the missile is enemy owned, search for the player and the player's towers
                else if (mOwner == ObjectOwner.Enemy)
                {
                    // Compute the distance to the player
                    Vector3 difference = GameGlobals.Globals.mPlayer.mPosition - mPosition;
                    // Player one is always considered, so an enemy missile gets a target whenever
                    // player one is within range.
                    float distance = difference.LengthSquared();

                    // Update the closest distance
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestTargetObject = GameGlobals.Globals.mPlayer;
                    }

                    // If there is a second player, consider them as well
                    if (GameGlobals.Globals.mPlayer2 != null)
                    {
                        difference = GameGlobals.Globals.mPlayer2.mPosition - mPosition;
                        distance = difference.LengthSquared();

                        // Update the closest distance
                        if (distance < closestDistance)
                        {
                            closestDistance = distance;
                            closestTargetObject = GameGlobals.Globals.mPlayer2;
                        }
                    }

                    // Iterate through player towers
                    for (int i = 0; i < Globals.mTowers.Length; i++)
                    {
                        TowerBase playerTower = Globals.mTowers[i];
                        
                        // Null tower slots are skipped; disabled or untargetable towers cannot be
                        // chosen.
                        if (playerTower != null && playerTower.IsTargetable && !playerTower.IsDisabled)
                        {
                            // Compute the distance to the target
                            difference = playerTower.mPosition - mPosition;
                            distance = difference.LengthSquared();

                            // Update the closest distance
                            if (distance < closestDistance)
                            {
                                closestDistance = distance;
                                closestTargetObject = playerTower;
                            }
                        }
                    }
                }

                // Set the missile's target
                mTargetObject = closestTargetObject;
            }

            // Base update runs after steering, so movement this frame uses the turned velocity.
            base.Update(gameTime);
        }

        #endregion
        // Create the model for the missile, load that model and set any unique properties
        public override void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>(DefaultModel);
            ObjectScale = 0.06f;

            // Constant spin about X for visual effect, set once at load.
            mRotationalVelocity.X = MathHelper.PiOver2;
            ObjectBoundingRadiusPercentage = 0.4f;
        }
        
        
        
          
        
        // Draw the Missile, applying the behavior from Projectile's Draw method
        public override void Draw()
        {
            base.Draw();
        }
        


        
        
        // This overrides the normal Projectile.ActivateProjectile() so we can set up some missile specific things
        public override void ActivateProjectile()
        {
            base.ActivateProjectile();
            // Set after the base call so it replaces any damage the base activation assigns.
            this.mDamage = DefaultDamage;
        }





        #region Inherited Projectile Member Functions
        /// <summary>
        /// The smoke point is in screen space: 20 pixels behind the missile's bounding sphere
        /// centre.
        /// </summary>
        public override void SpawnSmokeTrail()
        {
            // Compute a smoke spawning point behind the missile
            Vector3 backMissile = mVelocity;
            backMissile.Normalize();
            // Shared global vector, so its value is only valid until the next user overwrites it.
            Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);
            Globals.mGlobalVector2.X += 20 * (-backMissile.X);
            // Y is subtracted because screen Y increases downward while world Y increases upward.
            Globals.mGlobalVector2.Y -= 20 * (-backMissile.Y);
            Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this, 0.2f, 0.2f);
        }
        #endregion
        #endregion

    }
}
