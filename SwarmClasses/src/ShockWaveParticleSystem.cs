using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CoreClasses;
using LorlaRix;

namespace SwarmClasses
{
    /// <summary>
    /// Additive glow rings that grow from nothing and take the colour of the last AddParticles
    /// call.
    /// </summary>
    public class ShockWaveParticleSystem : ParticleSystemOld
    {
        public Color mLastColor = Color.White;

        public ShockWaveParticleSystem(Game game, int howManyEffects): base(game, howManyEffects)
        {
            
        }

        protected override void InitializeParticle(ParticleOld p, Vector2 where)
        {
            // The colour is set before the base initialise runs, so each particle keeps the colour
            // that was current when it spawned.
            p.mColor = mLastColor;

            base.InitializeParticle(p, where);
        }

        protected override void InitializeConstants()
        {
            textureFilename = "Content\\Textures\\Glow";



            minInitialSpeed = 0f;
            maxInitialSpeed = 0f;



            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 0.4f;
            maxLifetime = 0.7f;

            minScale = 0.6f;
            maxScale = 0.7f;



            minNumParticles = 3;
            maxNumParticles = 6;


            minRotationSpeed = 0;
            maxRotationSpeed = 0;

            spriteBlendMode = SpriteBlendMode.Additive;

            DrawOrder = 200;

        }

        public override float GetParticleScale(ParticleOld p, float normalizedLifetime)
        {
            // The scale grows in a straight line from 0 at spawn to the full scale at the end of
            // the particle's life.
            return p.Scale * normalizedLifetime;
        }

        public virtual void AddParticles(Vector2 where, GameObject gameObject, float scalePercentage, float lifeTimePercentage, Color shockWaveColor)
        {
            // mLastColor is shared by every particle, so the most recent call sets the colour of
            // the next particles.
            mLastColor = shockWaveColor;

            // A bounding radius of 10 gives a scale of 3.9 to 4.55 when scalePercentage is 1.
            float boundingSphereRadius = gameObject.ObjectBoundingSphere.Radius * 0.65f;

            minScale = 0.6f*boundingSphereRadius*scalePercentage;
            maxScale = 0.7f * boundingSphereRadius * scalePercentage;

            ///no speed
            minInitialSpeed = 0f;
            maxInitialSpeed = 0f;

            minLifetime = 0.4f * lifeTimePercentage;
            maxLifetime = 0.7f * lifeTimePercentage;

            AddParticles(where);
        }
    }
}
