/*
 * A bomb that falls under constant downward acceleration and explodes when it reaches the bridge's
 * upper height. On destruction it adds an explosion at its screen position. It then asks the
 * projectile manager for a napalm fire at the same spot, unless the last object it hit was not
 * damageable. Activation resets that choice, so each shot starts out spawning fire.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LorlaRix;

namespace SwarmClasses
{
    public class NapalmBomb : Projectile
    {
        public const float DefaultDamage = 1.0f;

        public override GameGlobals.ProjectileClass ProjectileClass
        {
            get
            {
                return GameGlobals.ProjectileClass.NapalmBomb;
            }
        }

        /// <summary>
        /// Chosen by the last hit and read in DestroyProjectile; true means a fire is spawned where
        /// the bomb ends.
        /// </summary>
        public bool bSpawnFire = true;

        public override void LoadContent()
        {
            this.ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\enemytest");
            ObjectScale = 1.0f;
            mColor = new Vector3(1.0f, 0.25f, 0.0f);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The bomb is clamped to bridge height before it is destroyed, so the fire it spawns
            // starts on the bridge surface.
            if (mPosition.Y < GameGlobals.Settings.BridgeUpperYPosition)
            {
                mPosition.Y = GameGlobals.Settings.BridgeUpperYPosition;
                DestroyProjectile();
            }
        }

        public override void ActivateProjectile()
        {
            // Falls under its own downward acceleration. A pooled bomb spawns fire again, whatever
            // its last shot hit.
            mAcceleration.Y = -50;
            // Reset here because HitDamageableObject may have cleared it during the previous shot.
            bSpawnFire = true;
            base.ActivateProjectile(DefaultDamage);
        }

        public override float HitDamageableObject(Damageable damageableObject)
        {
            // Hitting an object whose bIsDamageable is false turns off fire spawning for this
            // bomb.
            bSpawnFire = damageableObject.bIsDamageable;

            return base.HitDamageableObject(damageableObject);
        }

        public override void DestroyProjectile()
        {
            bIsAlive = false;

            // Converts the bounding-sphere centre to screen space, because the explosion particles
            // are placed in screen coordinates.
            GameGlobals.Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);
            GameGlobals.Globals.mExplosionSystem.AddParticles(GameGlobals.Globals.mGlobalVector2, this, 1.0f, 1.0f);

            if (bSpawnFire)
            {
                // The fire is tied to this bomb's owner and owning object, and nothing is placed
                // when no fire comes back.
                NapalmFire newFire = ProjectileManager.AddNapalmFireProjectile(mOwner, mOwningObject);
                if (newFire != null)
                {
                    newFire.mPosition = mPosition;
                }
            }
        }
    }
}
