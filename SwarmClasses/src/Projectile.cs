/*
 * A base projectile with a bullet model. Each update turns its Z rotation to match its heading and
 * destroys it if it drops below the bridge's upper Y. A collision test against a Damageable ends
 * in destruction plus damage. DestroyProjectile marks it dead and spawns explosion and smoke
 * particles at its screen position, and ActivateProjectile marks it alive again with a damage
 * amount.
 */
using LorlaRix;
using GameGlobals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SwarmClasses
{
    public class Projectile : GameObject
    {
        public float mDamage = 1f;
        public const float DefaultDamage = 1f;
        public ObjectOwner mOwner = ObjectOwner.None;

        public const string DefaultModel = @"Content/Models/mgbullet";
        public GameObject mOwningObject;

        public virtual float DefaultMuzzleVelocity {
            get { return 50f; }
        }

        public virtual ProjectileClass ProjectileClass {
            get { return ProjectileClass.Base; }
        }

        public virtual void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>(DefaultModel);
            ObjectScale = .8f;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Heading is taken from velocity reduced to two dimensions, so the model points the
            // way it travels.
            float angle = UtilityFunctions.GetAngleOfVector(
                UtilityFunctions.Vector3ToVector2(mVelocity)
                );

            mRotation.Z = angle;

            // NapalmFire is exempt from this floor check. Other projectiles are clamped to the
            // floor before exploding, so the effect appears there.
            if (mPosition.Y < Settings.BridgeUpperYPosition && !(this is NapalmFire))
            {
                mPosition.Y = Settings.BridgeUpperYPosition;
                DestroyProjectile();
            }
        }

        public override void Draw()
        {
            base.Draw();
        }

        public virtual void DestroyProjectile()
        {
            bIsAlive = false;
            Globals.mGlobalVector2 = GameCore.mCamera.WorldToScreenLocation(ObjectBoundingSphere.Center);
            Globals.mExplosionSystem.AddParticles(Globals.mGlobalVector2, this, .5f, .5f);
            Globals.mExplosionSmokeSystem.AddParticles(Globals.mGlobalVector2, this, .5f, .5f);
        }

        public virtual void ActivateProjectile(float damage)
        {
            bIsAlive = true;
            mDamage = damage;
        }

        public virtual void ActivateProjectile()
        {
            ActivateProjectile(DefaultDamage);
        }

        public virtual bool CollideWithDamageableObject(Damageable damageable)
        {
            return CollideWithDamageableObject(damageable, 1f);
        }

        public virtual bool CollideWithDamageableObject(Damageable damageable, float collisionRadiusPercentage)
        {
            // Targets that are null, non-collideable or outside the view are skipped. The special
            // shield object is the exception and is tested even off-screen.
            if (damageable == null ||
                !damageable.bIsCollideable ||
                (!damageable.IsInViewFrustum && damageable != Globals.mSpecialShieldObject)
                )
                return false;

            BoundingSphere b1 = damageable.ObjectBoundingSphere;
            BoundingSphere b2 = ObjectBoundingSphere;
            // Only this projectile's radius is scaled: 0.5 halves it, so a hit needs closer
            // contact.
            b2.Radius *= collisionRadiusPercentage;

            Globals.mNumCollisionChecks++;
            ContainmentType contain = UtilityFunctions.SphereCollsionTest2d(b1, b2);
            // Overlap or full containment counts as a hit; disjoint spheres do not.
            if (contain == ContainmentType.Contains || contain == ContainmentType.Intersects)
            {
                HitDamageableObject(damageable);
                return true;
            }

            return false;
        }

        public virtual float HitDamageableObject(Damageable damageableObject)
        {
            // Destroys itself before applying damage and passes the owning object to TakeDamage.
            // CollideWithDamageableObject discards the returned value.
            DestroyProjectile();
            return damageableObject.TakeDamage(mDamage, mOwningObject);
        }

    }
}
