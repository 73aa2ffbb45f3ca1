using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using CoreClasses;
using LorlaRix;

namespace SwarmClasses
{
    /// <summary>
    /// Spark burst at a laser impact, tinted and scaled from the laser that hit.
    /// </summary>
    public class LaserHitParticleSystem : ParticleSystemOld
    {               
        #region Public Member Variables

        /// <summary>
        /// Normalized copy of the hitting laser's direction, set by AddParticles before particles
        /// are spawned.
        /// </summary>
        public Vector2 mLaserDirection = Vector2.Zero;
        public Color mLaserColor = Color.White;
        public float mLaserSize = 1.0f;
        #endregion

        #region Private Member Variables

        /// <summary>
        /// Held in degrees and converted to radians at the point of use.
        /// </summary>
        private const float mParticleFanAngle = 45; // In degrees

        #endregion






        // Constructor
        public LaserHitParticleSystem(Game game, int howManyEffects) : base(game,howManyEffects) { }


        




        #region Abstract Member Functions

        // Just give each member variable a value
        protected override void InitializeConstants()
        {
            // Very important! Set the texture filename.
            textureFilename = @"Content\Textures\spark";

            // Set the behavior of the particles
            minInitialSpeed = 50.0f;
            // These speed and scale defaults are overwritten on every AddParticles(where, laser)
            // call, scaled by laser size.
            maxInitialSpeed = 300.0f;
            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;
            minLifetime = 0.1f;
            maxLifetime = 0.15f;
            minScale = 0.025f;                      // Note - scale is (particleImageSize / textureImageSize) * gameScreenScale
            maxScale = 0.05f;
            // Particle count per burst stays at 15 to 20 whatever the laser size.
            minNumParticles = 15;                   // Min and Max number of particles generated per Frame
            maxNumParticles = 20;

            // Set the effect (optional)
            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Additive blending lets overlapping sparks brighten toward the laser colour.
            spriteBlendMode = SpriteBlendMode.Additive;

            
            // Higher draw order puts sparks after objects with lower DrawOrder values.
            DrawOrder = 200;
        }


        

        // This is called every time a new Particle is supposed to be 
        // generated.  Please customize! Chose a new speed, a new 
        // acceleration, a new lifetime, etc. Typically, would not 
        // set the member variables directly, but calls the 
        // GenerateVariance function to create a large variance.
        protected override void InitializeParticle(ParticleOld p, Vector2 where)
        {
            // This way we spread our particles out.
            where.X = UtilityFunctions.GenerateVariance(where.X, mLaserSize * 3.5f);
            where.Y = UtilityFunctions.GenerateVariance(where.Y, mLaserSize * 3.5f);

            // Call the base implementation
            base.InitializeParticle(p, where);

            // Give it the laser color
            p.mColor = mLaserColor;
        }



        // This is called every time a random direction needs to be picked.
        protected override Vector2 PickRandomDirection()
        {
            // Just pointing at ninety degrees wouldn't be random enough - we
            // rotate it by either -fanangle or +fanangle, picked at random.
            Vector2 v = Vector2.Negate(mLaserDirection);

            // A true mirror rotates direction 180 degrees, which also switches chirality.
            // This system only reflects - rotating on x-axis means negating y coord.
            v.X = -v.X;

            // Only exactly -45 or +45 degrees is ever picked, never anything in between, so sparks
            // leave in two fixed lanes.
            float randomAngle = (GameCore.mRandom.Next() % 2 == 0) ? (-1) * mParticleFanAngle : mParticleFanAngle;
            v = Vector2.Transform(v, Matrix.CreateRotationZ(MathHelper.ToRadians(randomAngle)));

            // Direction is unit length only when mLaserDirection was normalized; a zero laser
            // direction gives a zero vector.
            return v;
        }


        // Call this to put a nice particle effect where a laser hits
        public void AddParticles(Vector2 where, Laser laser)
        {
            // Must be set before AddParticles(where), since PickRandomDirection reads it for every
            // particle.
            mLaserDirection = laser.Direction;
            // A zero-length laser direction stays zero or becomes NaN here, giving sparks no
            // usable direction.
            mLaserDirection.Normalize();

            mLaserColor = laser.mLaserColor;
            mLaserSize = laser.mLaserSize;

            // These fields are shared state, so every later burst from this system uses the last
            // laser's size until the next call.
            minScale = 1.0f * mLaserSize;
            maxScale = 1.5f * mLaserSize;

            // Example: laser size 2 gives speeds 100 to 600 and scales 2.0 to 3.0.
            minInitialSpeed = 50.0f * mLaserSize;
            maxInitialSpeed = 300.0f * mLaserSize;

            AddParticles(where);
        }


        // I guess we don't need such a general implementation of
        // GetParticleScale here, since it's a system we're creating
        // just for this game, not a re-usable game class/etc like
        // the explosion smoke system.
        public override float GetParticleScale(ParticleOld p, float normalizedLifetime)
        {
            // Scale shrinks linearly from full size at birth (normalizedLifetime 0) to half size at
            // death (1).
            return p.Scale * (0.5f + 0.5f * (1.0f - normalizedLifetime));
        }


        #endregion
    }
}
