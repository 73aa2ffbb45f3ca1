using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

using LorlaRix;
using CoreClasses;

namespace SwarmClasses
{
    // a rising smoke plume particle system
    public class SmokePlumeParticleSystem : ParticleSystemOld
    {
        /// <summary>
        /// Per-axis random spread applied to spawn positions; zero until AddParticles(where,
        /// gameObject) sets it.
        /// </summary>
        protected Vector2 mSpawnPositionVariance = Vector2.Zero;

        public SmokePlumeParticleSystem(Game game, int howManyEffects) : base(game, howManyEffects) { }

        protected override void InitializeConstants()
        {
            textureFilename = "Content\\Textures\\smoke";

            minInitialSpeed = 2.0f;
            maxInitialSpeed = 4.0f;

            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 1.0f;
            maxLifetime = 2.0f;

            minScale = 0.1f;
            maxScale = 0.2f;

            minNumParticles = 3;
            maxNumParticles = 6;

            minRotationSpeed = -MathHelper.PiOver4 * 0.5f;
            maxRotationSpeed = MathHelper.PiOver4 * 0.5f;

            spriteBlendMode = SpriteBlendMode.AlphaBlend;

            DrawOrder = 100;
        }

        // choose a random angle close to straight up
        protected override Vector2 PickRandomDirection()
        {
            float angle = UtilityFunctions.GenerateRandomBetween(MathHelper.ToRadians(80.0f), MathHelper.ToRadians(100.0f));

            // assume the plume goes up
            Vector2 direction = Vector2.Zero;

            // calculate the proper left/right
            direction.X = (float)Math.Cos(angle);

            // the y is inverted in the screen just add a positive accel to the other x axis
            direction.Y = (float)-Math.Sin(angle);

            // let the user figure out how to move it (because it's different for each system).
            return direction;
        }

        protected override void InitializeParticle(ParticleOld p, Vector2 where)
        {
            // move the x,y coordinates of where
            where.X = UtilityFunctions.GenerateVariance(where.X, mSpawnPositionVariance.X);
            where.Y = UtilityFunctions.GenerateVariance(where.Y, mSpawnPositionVariance.Y);

            // initialze it like normal
            base.InitializeParticle(p, where);

            // force a bit of positive accel
            p.mAcceleration.X += UtilityFunctions.GenerateRandomBetween(10.0f, 50.0f);
        }

        /// <summary>
        /// Scale, speed and spawn spread are sized from the object's bounding radius. Example:
        /// radius 20 gives a multiplier of 7, scale 0.14 to 0.49, speed 14 to 28, and spawn spread
        /// of ±20. These fields persist and affect later plain AddParticles calls.
        /// </summary>
        public virtual void AddParticles(Vector2 where , GameObject gameObject)
        {
            // use the parent sprite's bounding sphere size to create a varying plume effect
            float multiplier = gameObject.ObjectBoundingSphere.Radius * 0.35f;

            minScale = 0.02f * multiplier;
            maxScale = 0.07f * multiplier;

            minInitialSpeed = 2.0f * multiplier;
            maxInitialSpeed = 4.0f * multiplier;


            mSpawnPositionVariance.Y = mSpawnPositionVariance.X = gameObject.ObjectBoundingSphere.Radius;

            AddParticles(where);
        }


    }
}
