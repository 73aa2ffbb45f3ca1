/*
 * Sets up the pooled particle system as an additive burst that sizes itself to the object that
 * exploded. The fixed constants give the defaults. The two-argument and four-argument AddParticles
 * overwrite the scale, speed and lifetime ranges from the object's bounding radius before
 * emitting. Those overwritten ranges stay in place for any later call.
 */
using LorlaRix;
using LorlaRix.Graphics;
using CoreClasses;
using GameGlobals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace SwarmClasses
{
    public class ExplosionParticleSystem : ParticleSystemOld
    {
        public ExplosionParticleSystem(Game game, int howManyEffects)
            : base(game, howManyEffects) { }

        protected override void InitializeConstants()
        {
            textureFilename = "Content\\Textures\\explosion";
            minInitialSpeed = 4;
            maxInitialSpeed = 60;
            minAcceleration = 0;
            maxAcceleration = 0;
            minLifetime = 0.5f;
            maxLifetime = 0.75f;
            minScale = .20f;
            maxScale = .30f;
            minNumParticles = 20;
            maxNumParticles = 25;
            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Set the SpriteBlendMode to Add to make the particle effect stand out even
            // against bright backgrounds.
            spriteBlendMode = SpriteBlendMode.Additive;
            DrawOrder = AdditiveDrawOrder;
        }
        protected override void InitializeParticle(ParticleOld p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // An acceleration opposite to the velocity and divided by the lifetime brings a
            // constant-acceleration particle to rest as it dies; a speed of 30 with a lifetime of
            // 0.6 gives an acceleration of magnitude 50.
            p.mAcceleration = -p.mVelocity / p.Lifetime;
        }
        public virtual void AddParticles(Vector2 where, GameObject gameObject)
        {
            AddParticles(where, gameObject, 1f, 1f);
        }
        public virtual void AddParticles(Vector2 where, GameObject gameObject, float scalePercentage, float lifeTimePercentage)
        {
            // With a radius of 10 and both percentages at 1, size is 6.5, scale runs from 0.8125
            // to 1.4625 and speed from 26 to 195.
            float size = ((gameObject.ObjectBoundingSphere.Radius) * .65f);
            minScale = (.125f) * size * scalePercentage;
            maxScale = (.225f) * size * scalePercentage;
            minInitialSpeed = 4 * size;
            maxInitialSpeed = 30f * size;
            minLifetime = 0.5f * lifeTimePercentage;
            maxLifetime = 0.75f * lifeTimePercentage;
            AddParticles(where);
        }
    }
}
