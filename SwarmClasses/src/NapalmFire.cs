/*
 * A napalm fire strip that widens over time and burns anything inside its horizontal extent.
 * Activation sets zero width and lifetime and a downward speed of 20. Each Update ends the fire
 * after NapalmFireMaxLifeTime, widens it toward NapalmFireMaxWidth and moves it. When it falls
 * below the bridge it is stopped at bridge height. It then updates mLeft and mRight, which
 * collision reads, and scatters fire particles across that span. It has no model, so the particles
 * are all that is seen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LorlaRix;

namespace SwarmClasses
{
    public class NapalmFire : Projectile
    {
        /// <summary>
        /// Damage per second of contact, because HitDamageableObject scales it by frame time: 5
        /// over a 0.5 s frame deals 2.5.
        /// </summary>
        public const float DefaultDamage = 5.0f;

        public float mCurrentWidth = 0;
        public float mCurrentLifeTime = 0;

        public float mLeft;
        public float mRight;

        public float mTimeSinceLastParticleSpawn = 0;

        public override void ActivateProjectile()
        {
            // Clears width and age so a reactivated fire starts small and lives its full time
            // again.
            mCurrentWidth = 0;
            mCurrentLifeTime = 0;
            mVelocity.Y = -20;
            base.ActivateProjectile(DefaultDamage);
        }

        public override void DestroyProjectile()
        {
            bIsAlive = false;
        }

        public override void Update(GameTime gameTime)
        {
            mCurrentLifeTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Checked first, so the expiring frame does no growth, movement or particle work.
            if (mCurrentLifeTime > GameGlobals.Settings.NapalmFireMaxLifeTime)
            {
                DestroyProjectile();
                return;
            }

            // grow to the desired max width
            if (mCurrentWidth < GameGlobals.Settings.NapalmFireMaxWidth)
            {
                // Growth is clamped: with speed 10, maximum 4 and 0.5 s elapsed, 0 would reach 5
                // and is cut to 4.
                mCurrentWidth += GameGlobals.Settings.NapalmFireExpandSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (mCurrentWidth > GameGlobals.Settings.NapalmFireMaxWidth) // max width
                    mCurrentWidth = GameGlobals.Settings.NapalmFireMaxWidth;
            }

            base.Update(gameTime);

            // On landing velocity and acceleration are zeroed; the particle test below treats zero
            // Y velocity as settled.
            if (mPosition.Y < GameGlobals.Settings.BridgeUpperYPosition)
            {
                mPosition.Y = GameGlobals.Settings.BridgeUpperYPosition;
                mVelocity = Vector3.Zero;
                mAcceleration = Vector3.Zero;
            }

            // Computed after the move, so collision checks in this frame use the new extent.
            mLeft = mPosition.X - (mCurrentWidth * 0.5f);
            mRight = mPosition.X + (mCurrentWidth * 0.5f);

            // Particles spawn every frame while the fire is falling or still growing; once it is
            // settled and full width, they spawn only after each NapalmFireParticleSpawnInterval.
            if ((mTimeSinceLastParticleSpawn > GameGlobals.Settings.NapalmFireParticleSpawnInterval) ||
                mVelocity.Y != 0 ||
                mCurrentWidth != GameGlobals.Settings.NapalmFireMaxWidth)
            {
                float incremenet = 0;
                // we have extra particles when this is stationary, reduce them
                if (mVelocity.Y == 0 && mCurrentWidth == GameGlobals.Settings.NapalmFireMaxWidth)
                {
                    // A settled, full-width fire steps 5% of its width, giving about 21 particles
                    // across it; otherwise the step is 10%, about 11 particles.
                    incremenet = mCurrentWidth * 0.05f;
                }
                else
                {
                    incremenet = mCurrentWidth * 0.1f;
                }
                // make particles!
                mTimeSinceLastParticleSpawn = 0;
                // The increment > 0 test skips the loop when the width is still zero, which would
                // otherwise never advance i.
                for (float i = mLeft; incremenet > 0 && i <= mRight; i += incremenet)
                {
                    Vector2 particleLocation = GameCore.mCamera.WorldToScreenLocation(new Vector3(i, mPosition.Y, mPosition.Z));
                    GameGlobals.Globals.mFireParticleSystem.AddParticles(particleLocation);
                }
            }
            else
            {
                // Time accumulates only on frames that spawn nothing, since each spawn resets it
                // to zero.
                mTimeSinceLastParticleSpawn += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        /// <summary>
        /// Left empty: the fire is shown only through the particles added in Update.
        /// </summary>
        public override void Draw()
        {
            // nothing to draw
        }

        public override float HitDamageableObject(Damageable damageableObject)
        {
            // Each call deals one frame's share of mDamage, using the global game time, not a time
            // passed in.
            return damageableObject.TakeDamage(mDamage * (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds, mOwningObject);
        }

        public override bool CollideWithDamageableObject(Damageable damageable, float collisionRadiusPercentage)
        {
            float damageObjectRadius = damageable.ObjectBoundingSphere.Radius;

            // Only the X axis is tested: the span is widened by the target's radius, so with left
            // 2, right 6 and radius 1, any X from 1 to 7 is hit whatever its height.
            if (damageable.mPosition.X >= mLeft - damageObjectRadius && damageable.mPosition.X <= mRight + damageObjectRadius)
            {
                // Damage is applied on every overlapping call, so a target inside the strip burns
                // each frame.
                HitDamageableObject(damageable);
                return true;
            }

            return false;
        }
    }
}
