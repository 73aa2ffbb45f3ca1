using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CoreClasses;
using LorlaRix;

namespace SwarmClasses
{
    /// <summary>
    /// Smoke puffs whose size, speed and lifetime follow the size of the object that exploded.
    /// </summary>
    public class ExplosionSmokeParticleSystem : ParticleSystemOld
    {
        public ExplosionSmokeParticleSystem(Game game, int howManyEffects) : base(game, howManyEffects)
        {
        }

        protected override void InitializeConstants()
        {
            textureFilename = "Content\\Textures\\smoke";

            minInitialSpeed = 2;
            maxInitialSpeed = 20;

            // Negative values make the smoke slow down after its first burst.
            minAcceleration = -2;
            maxAcceleration = -5;

            minNumParticles = 5;
            maxNumParticles = 10;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            spriteBlendMode = SpriteBlendMode.AlphaBlend;

            DrawOrder = 100;
        }

        public virtual void AddParticles(Vector2 where, GameObject gameObject)
        {
            AddParticles(where, gameObject, 1.0f, 1.0f);
        }

        public virtual void AddParticles(Vector2 where, GameObject gameObject, float scalePercentage, float lifeTimePercentage)
        {
            // Sizes use 65% of the bounding radius; a radius of 10 gives a scale of 1.95 to 3.9
            // when scalePercentage is 1.
            float boundingSphereRadius = gameObject.ObjectBoundingSphere.Radius * 0.65f;

            minScale = 0.3f * boundingSphereRadius * scalePercentage;
            maxScale = 0.6f * boundingSphereRadius * scalePercentage;

            minInitialSpeed = 1f * boundingSphereRadius;
            maxInitialSpeed = 7.5f * boundingSphereRadius;

            minLifetime = 0.9f * lifeTimePercentage;
            maxLifetime = 1.4f * lifeTimePercentage;

            // The shared min and max fields are changed before spawning, so each call leaves them
            // set for the next one.
            AddParticles(where);
        }
    }
}
