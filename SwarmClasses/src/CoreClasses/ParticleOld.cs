/*
 * A single particle that moves under constant acceleration and spins at a fixed rate until its age
 * reaches its lifetime, after which it reports itself inactive. Initialize resets motion, age and
 * rotation, so the same object can be started again.
 */
using LorlaRix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CoreClasses
{
    public class ParticleOld
    {
        public static int mParticlesRendered = 0;

        public Vector2 mPosition, mVelocity, mAcceleration;
        private float lifetime, timeSinceStart, scale, rotation, rotationSpeed;
        public Color mColor = Color.White;

        public float Lifetime {
            get { return lifetime; }
            set { lifetime = value; }
        }

        public float TimeSinceStart {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        public float Scale {
            get { return scale; }
            set { scale = value; }
        }

        public float Rotation {
            get { return rotation; }
            set { rotation = value; }
        }

        public float RotationSpeed {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        /// <summary>
        /// Active only while age is below lifetime, so a lifetime of zero or less gives a particle
        /// that is inactive from the start.
        /// </summary>
        public bool bIsActive {
            get { return TimeSinceStart < Lifetime; }
        }

        public void Initialize(Vector2 position, Vector2 velocity,
            Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            mPosition = position;
            mVelocity = velocity;
            mAcceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;

            TimeSinceStart = 0.0f;
            // The starting rotation comes from GenerateVariance with Pi as both arguments, not
            // from the caller.
            Rotation = UtilityFunctions.GenerateVariance(MathHelper.Pi, MathHelper.Pi);
        }

        public void FreeParticle()
        {
            // Pushes the age one second past the lifetime, so bIsActive turns false at once.
            timeSinceStart = lifetime + 1;
        }

        public void Update(GameTime gameTime)
        {
            // Velocity is advanced before position, so position moves by the new velocity. With
            // acceleration (0,-10), zero velocity and a 0.5 s step, velocity becomes (0,-5) and
            // position shifts by (0,-2.5).
            mVelocity += mAcceleration * (float)gameTime.ElapsedGameTime.TotalSeconds;
            mPosition += mVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
            Rotation += RotationSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            TimeSinceStart += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }
    }
}
