using System;
using Microsoft.Xna.Framework;
using GameGlobals;
using CoreClasses;
using LorlaRix;

namespace SwarmClasses
{
    /// <summary>
    /// Poison cloud that stays still and hurts everything inside it every frame until
    /// PlagueCloudMaxLifeTime runs out.
    /// </summary>
    public class PlagueCloud : Projectile
    {
        public const float DefaultDamage = 10f;

        public float mCurrentLifeTime = 0f;

        public override void ActivateProjectile()
        {
            // Reset here because clouds are reused, and a carried-over lifetime would end a new
            // cloud at once.
            mCurrentLifeTime = 0f;

            base.ActivateProjectile(DefaultDamage);
        }

        public override void DestroyProjectile()
        {
            // Only marks the cloud dead, with no base clean-up or child cloud.
            bIsAlive = false;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            ObjectBoundingRadiusPercentage = Settings.PlagueBoundingRadiusPercentage;
        }

        public override float HitDamageableObject(Damageable damageableObject)
        {
            // mDamage is damage per second, scaled by the frame time; at 25 damage and 60 frames a
            // second each frame deals about 0.42.
            damageableObject.TakeDamage(mDamage * (float)GameCore.mGameTime.ElapsedGameTime.TotalSeconds, mOwningObject);

            if (damageableObject is EnemyShip)
            {
                EnemyShip enemyShip = damageableObject as EnemyShip;

                // The poison is applied again each frame an enemy ship is inside the cloud.
                enemyShip.ApplyPlague(mDamage * Settings.PlagueEffectDamagePercentage, mOwningObject);
            }

            // Returns the full per-second damage and not the amount dealt this frame.
            return mDamage;
        }

        public override void Draw()
        {
            //nope!
        }

        public override void Update(GameTime gameTime)
        {
            mCurrentLifeTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The lifetime check runs first, so a cloud that has expired never moves or spawns
            // particles again.
            if (mCurrentLifeTime > Settings.PlagueCloudMaxLifeTime)
            {
                this.DestroyProjectile();
                return;
            }

            base.Update(gameTime);

            // One particle a frame at a random point inside the bounding circle, so the cloud
            // fills its whole area.
            float randomAngle = (float)GameCore.mRandom.NextDouble() * 2 * (float)Math.PI;
            float randomMagnitude = (float)GameCore.mRandom.NextDouble() * ObjectBoundingSphere.Radius;

            Vector3 offset = Vector3.Transform(new Vector3(randomMagnitude, 0, 0), Matrix.CreateRotationZ(randomAngle));

            Vector2 particlePosition = GameCore.mCamera.WorldToScreenLocation(mPosition + offset);
            Globals.mPoisonCloudParticleSystem.AddParticles(particlePosition, this, 2f, 1f);
        }
    }
}
