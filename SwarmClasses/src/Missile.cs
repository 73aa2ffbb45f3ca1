/*
 * A projectile that speeds up along its current heading each frame up to a fixed top speed, then
 * moves through Projectile.Update and leaves a smoke puff behind it. Activated without an amount,
 * it deals 5 damage.
 */
using System;
using LorlaRix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix.Sensor;
using GameGlobals;

namespace SwarmClasses
{
    public class Missile : Projectile
    {
        public const float DefaultDamage = 5f;

        private float mMissileAcceleration = 100f;
        private float mMissileMaxVelocity = 100f;

        public override float DefaultMuzzleVelocity {
            get { return 10f; }
        }

        public override ProjectileClass ProjectileClass {
            get { return ProjectileClass.Missile; }
        }

        public const string DefaultModel = @"Content/Models/missile";
        public override void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>(DefaultModel);
            ObjectScale = .15f;
        }

        public override void ActivateProjectile()
        {
            // DefaultDamage here is Missile's own constant of 5, not Projectile's 1.
            base.ActivateProjectile(DefaultDamage);
        }

        public override void Update(GameTime gameTime)
        {
            // Adds 100 units/s of speed along the present direction, then clamps to 100. Starting
            // from a speed of 10, the cap is reached after 0.9 s.
            mVelocity += UtilityFunctions.ScaleVectorToLength(mVelocity, mMissileAcceleration *
                (float)gameTime.ElapsedGameTime.TotalSeconds);
            if (mVelocity.Length() > mMissileMaxVelocity)
                mVelocity = UtilityFunctions.ScaleVectorToLength(mVelocity, mMissileMaxVelocity);

            base.Update(gameTime);

            SpawnSmokeTrail();
        }

        public virtual void SpawnSmokeTrail()
        {
            Vector3 trailDirection = mVelocity;
            trailDirection.Normalize();

            // The trail point is the missile's screen position moved up to 17.5 pixels against its
            // heading, with the Y term's sign flipped for screen space. It passes through the
            // shared Globals.mGlobalVector2.
            Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);
            Globals.mGlobalVector2.X += 17.5f * -trailDirection.X;
            Globals.mGlobalVector2.Y -= 17.5f * -trailDirection.Y;

            Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this, .5f, .2f);
        }
    }
}
