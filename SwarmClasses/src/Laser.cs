/*
 * Models a timed beam that follows its parent turret's aiming line and finds the nearest target
 * along it. Shoot starts the timer, and Update switches the beam off once mShootDuration has
 * passed. CollideWithObjects, called separately, copies the turret's aiming line, casts a ray
 * against the opposing side's objects, and then trims the line to the nearest hit or stretches it
 * to 1000 units. While the same object stays the nearest hit, mTimeSinceLastObjectHit grows and
 * drives both PeekDamageBonus and SizeBonus. Draw renders the line, widened by that size bonus,
 * only while the beam is shooting.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;
using LorlaRix.Graphics;
using GameGlobals;

namespace SwarmClasses
{
    public class Laser
    {
        public Turret mParentTurret;
        /// <summary>
        /// Chooses which side CollideWithObjects tests: an enemy beam tests player objects, a
        /// player beam tests enemy ships, and any other owner tests nothing.
        /// </summary>
        public ObjectOwner mObjectOwner = ObjectOwner.None;
        public float mShootDuration = 1.0f;
        public Color mLaserColor = new Color(255, 25, 25);
        public float mLaserSize = 0.5f;
        /// <summary>
        /// A one-element list that the line manager's Draw takes directly; every member reads and
        /// writes element 0.
        /// </summary>
        List<Line> mLaserLine = new List<Line>(1);
        private bool bIsShooting = false;
        private float mTimeSinceFired;
        public Ray mCollisionRay = new Ray();
        public static float DefaultDamage { get { return 2.0f; } }
        public bool IsShooting
        {
            get
            {
                return bIsShooting;
            }
        }
        public Vector2 Direction
        {
            get
            {
                // Runs from the end of the beam back to its start, which is the reverse of the ray
                // direction built in CollideWithObjects.
                return mLaserLine[0].p1 - mLaserLine[0].p2;
            }
        }
        public float PeekDamageBonus
        {
            get
            {
                if (mLastCollidedObject != null)
                {
                    // After 0.5 seconds on the same target the bonus stays at its cap: 2.0 for
                    // the player, 0.75 for an enemy.
                    if (mTimeSinceLastObjectHit > Settings.LaserPeekDamageTime)
                    {
                        return (mObjectOwner == ObjectOwner.Player ? Settings.LaserPeekDamageBonus : .75f);
                    }
                    else
                    {
                        // It ramps up linearly over 0.5 seconds. For example, 0.25 s on a target
                        // gives 0.5 * 2.0 = 1.0 for the player and 0.5 * 0.75 = 0.375 for an
                        // enemy.
                        return mTimeSinceLastObjectHit / Settings.LaserPeekDamageTime * (mObjectOwner == ObjectOwner.Player ? Settings.LaserPeekDamageBonus : .75f);
                    }
                }

                return 0f;
            }
        }
        public float SizeBonus
        {
            get
            {
                float factor = 0f;
                if (mLastCollidedObject != null)
                {
                    if (mTimeSinceLastObjectHit > Settings.LaserPeekDamageTime)
                    {
                        factor = 1f;
                    }
                    else
                    {
                        factor = mTimeSinceLastObjectHit / Settings.LaserPeekDamageTime;
                    }
                }

                // The width bonus ramps from 0 to mLaserSize. With the default size of 0.5 and
                // half the ramp time spent on one target it is 0.25, so Draw uses a width of 0.75.
                return factor * mLaserSize;
            }
        }

        public Laser(Turret parentTurret)
        {
            mParentTurret = parentTurret;
            mObjectOwner = mParentTurret.mObjectOwner;
            // Both ends start at the same point, so Direction is zero until the first
            // CollideWithObjects call copies the turret's line.
            mLaserLine.Add(new Line(new Vector2(-100.0f, 0.0f), new Vector2(-100.0f, 0.0f)));

        }
        public void Update(GameTime gameTime)
        {
            if (IsShooting)
            {
                mTimeSinceFired += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Shooting ends on the first update after mShootDuration seconds have passed;
                // StopShooting ends it at once, and Shoot restarts the timer.
                if (mTimeSinceFired > mShootDuration)
                {
                    bIsShooting = false;
                }
            }

        }

        /// <summary>
        /// Seconds that the current nearest target has been hit without a change; it resets to 0
        /// when a different object becomes the nearest.
        /// </summary>
        float mTimeSinceLastObjectHit = 0f;
        Damageable mLastCollidedObject = null;
        public Damageable CollideWithObjects()
        {
            mLaserLine[0].p1 = mParentTurret.AimingLine[0].p1;
            mLaserLine[0].p2 = mParentTurret.AimingLine[0].p2;

            mCollisionRay.Position = UtilityFunctions.Vector2ToVector3(mLaserLine[0].p1);
            mCollisionRay.Direction = UtilityFunctions.Vector2ToVector3(mLaserLine[0].p2 - mLaserLine[0].p1);
            // The direction is normalized so that Intersects returns a distance in world units,
            // which is later used as the beam length.
            mCollisionRay.Direction.Normalize();

            Damageable closestCollidedObject = null;
            // A large starting value so that the first hit always becomes the closest.
            float closestDistance = 100000000;

            if (mObjectOwner == ObjectOwner.Enemy)
            {
                for (int i = 0; i < Globals.mPlayerObjects.Count; ++i)
                {
                    Damageable collidedObject = Globals.mPlayerObjects[i];

                    // The ray start takes each object's depth before that object is tested, so
                    // each object is tested at its own depth.
                    mCollisionRay.Position.Z = collidedObject.mPosition.Z;
                    BoundingSphere s = collidedObject.ObjectBoundingSphere;

                    float? intersectionResult = mCollisionRay.Intersects(s);
                    if (intersectionResult != null)
                    {
                        if (intersectionResult < closestDistance && intersectionResult.HasValue)
                        {
                            closestCollidedObject = collidedObject;
                            closestDistance = (float)intersectionResult;
                        }
                    }
                }
            }
            else if (mObjectOwner == ObjectOwner.Player)
            {
                for (int i = 0; i < EnemyManager.mEnemyShips.Count; ++i)
                {
                    EnemyShip collidedObject = EnemyManager.mEnemyShips[i];

                    // Enemy ships flagged as not collideable are passed over, so the beam goes
                    // through them.
                    if (!collidedObject.bIsCollideable)
                    {
                        continue;
                    }

                    mCollisionRay.Position.Z = collidedObject.mPosition.Z;
                    BoundingSphere s = collidedObject.ObjectBoundingSphere;

                    float? intersectionResult = mCollisionRay.Intersects(s);
                    if (intersectionResult != null)
                    {
                        if (intersectionResult < closestDistance && intersectionResult.HasValue)
                        {
                            closestCollidedObject = collidedObject;
                            closestDistance = (float)intersectionResult;
                        }
                    }
                }
            }


            if (closestCollidedObject != null)
            {
                if (closestCollidedObject == mLastCollidedObject)
                {
                    // This uses the global game time rather than a passed-in time, so calling this
                    // once per frame makes the ramp count real seconds.
                    mTimeSinceLastObjectHit += (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    mTimeSinceLastObjectHit = 0f;
                    mLastCollidedObject = closestCollidedObject;
                }
                Vector2 collLocation = mLaserLine[0].p2 - mLaserLine[0].p1;
                // The line is cut to the hit distance along its own direction, so the drawn beam
                // ends where the ray first enters the sphere.
                collLocation = UtilityFunctions.ScaleVectorToLength(collLocation, closestDistance);
                mLaserLine[0].p2 = mLaserLine[0].p1 + collLocation;
                mLaserLine[0].Recalc();

                // The hit point is converted to screen coordinates for the particle system, which
                // draws particles at screen positions.
                Vector2 collisionLocation = GameCore.mCamera.WorldToScreenLocation(UtilityFunctions.Vector2ToVector3(mLaserLine[0].p2));
                float oldLaserSize = mLaserSize;
                // mLaserSize is raised only for this call so the hit particles see half the size
                // bonus; with size 0.5 and a full ramp that is 0.5 + 0.5 × 0.5 = 0.75. Restoring
                // it afterwards keeps the stored size from accumulating the bonus.
                mLaserSize += SizeBonus * 0.5f;
                Globals.mLaserHitParticleSystem.AddParticles(collisionLocation, this);
                mLaserSize = oldLaserSize;
            }
            else
            {
                // Clearing the last target drops both bonuses to 0 and makes the next hit start
                // its ramp from 0.
                mLastCollidedObject = null;
                Vector2 laserEnd = mLaserLine[0].p2 - mLaserLine[0].p1;
                // With no hit, the beam is drawn 1000 units long in the aiming direction.
                laserEnd = UtilityFunctions.ScaleVectorToLength(laserEnd, 1000f);
                mLaserLine[0].p2 = mLaserLine[0].p1 + laserEnd;
                mLaserLine[0].Recalc();
            }
            return closestCollidedObject;
        }
        public void Draw()
        {
            if (bIsShooting)
            {
                GameCore.mLineManager.Draw(mLaserLine, mLaserSize + SizeBonus, mLaserColor, "Glow");
            }
        }
        public void Shoot()
        {
            bIsShooting = true;
            mTimeSinceFired = 0f;
        }
        public void StopShooting()
        {
            bIsShooting = false;

        }
    }
}
