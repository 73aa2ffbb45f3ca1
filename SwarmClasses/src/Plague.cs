using GameGlobals;
using Microsoft.Xna.Framework;
using LorlaRix;

namespace SwarmClasses
{
    /// <summary>
    /// Poison shell that leaves a PlagueCloud where it is destroyed and is seen only through
    /// particles.
    /// </summary>
    public class Plague : Projectile
    {
        public const float DefaultDamage = 10f;

        public override ProjectileClass ProjectileClass
        {
            get 
            {
                return ProjectileClass.Plague;
            }
        }

        public override void ActivateProjectile()
        {
            // mDamage is set again after activation, so the value passed to the base and the value
            // kept always match.
            base.ActivateProjectile(DefaultDamage);
            mDamage = DefaultDamage;
        }

        public override void DestroyProjectile()
        {
            base.DestroyProjectile();

            // The pool may hand back no cloud, so the shell can vanish without a cloud and the
            // null check must stay.
            PlagueCloud plagueCloud = ProjectileManager.AddPlagueCloudProjectile(mOwner, mOwningObject);

            if (plagueCloud != null)
            {
                // The cloud takes the damage and position of the shell, so a tower that raises the
                // shell's damage raises the cloud's too.
                plagueCloud.mDamage = this.mDamage;
                plagueCloud.mPosition = this.mPosition;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Vector2 drawPosition = GameCore.mCamera.WorldToScreenLocation(mPosition);

            // Four layers of poison particles with different sizes and lifetimes give the trail
            // depth.
            Globals.mPoisonCloudParticleSystem.AddParticles(drawPosition, this, 1f / 4f, 0.5f);

            Globals.mPoisonCloudParticleSystem.AddParticles(drawPosition, this, 0.5f, 3f / 8f);

            Globals.mPoisonCloudParticleSystem.AddParticles(drawPosition, this, 1.5f, 0.25f);
            Globals.mPoisonCloudParticleSystem.AddParticles(drawPosition, this, 2f, 0.125f);
        }

        public override void Draw()
        {
            //nope!
        }
    }
}
