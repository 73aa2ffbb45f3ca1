using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// A pooled particle moved by its velocity and acceleration; it is active until TimeSinceStart
    /// reaches Lifetime, so a new one starts inactive. Derived classes draw it.
    /// </summary>
    public abstract class Particle
    {
        public Vector2 mPosition;
        public Vector2 mVelocity;
        public Vector2 mAcceleration;
        public Color mColor = Color.White;
        protected float mRotation;
        protected float mRotationSpeed;
        private float mLifetime;
        private float mTimeSinceStart;
        private float mScale;

        public float Lifetime
        {
            get { return mLifetime; }
        }

        public float TimeSinceStart
        {
            get { return mTimeSinceStart; }
        }

        public float Scale
        {
            get { return mScale; }
        }

        public bool bIsActive
        {
            get { return mTimeSinceStart < mLifetime; }
        }

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime,
            float scale, float rotationSpeed, float initialRotation)
        {
            mPosition = position;
            mVelocity = velocity;
            mAcceleration = acceleration;
            mLifetime = lifetime;
            mScale = scale;
            mRotationSpeed = rotationSpeed;
            mRotation = initialRotation;
            mTimeSinceStart = 0.0f;
        }

        /// <summary>
        /// Pushes the elapsed time past the lifetime, which makes the particle inactive at once.
        /// </summary>
        public void FreeParticle()
        {
            mTimeSinceStart = mLifetime + 1.0f;
        }

        public virtual void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            mVelocity += mAcceleration * elapsed;
            mPosition += mVelocity * elapsed;
            mRotation += mRotationSpeed * elapsed;
            mTimeSinceStart += elapsed;
        }

        /// <summary>
        /// Called between the particle system's SpriteBatch Begin and End.
        /// </summary>
        public abstract void Draw(Color color, float scale, Vector2 origin, Texture2D texture, ParticleSystemCoordinateSystem coordinateSystem);
    }
}
