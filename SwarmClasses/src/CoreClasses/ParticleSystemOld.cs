/*
 * Pools a fixed set of particles for a drawable game component. Initialize asks the subclass for
 * its tuning values through InitializeConstants, sizes the pool from them and puts every particle
 * in the free queue. AddParticles takes particles from that queue and gives each one a random
 * direction, speed, acceleration, lifetime, scale and spin. Update advances the active particles
 * and returns each one that has just gone inactive to the queue. Draw renders the active particles
 * in one sprite batch with the subclass's blend mode, fading their alpha in and out over each life
 * and growing their scale.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;

namespace CoreClasses
{
    public abstract class ParticleSystemOld : DrawableGameComponent
    {
        /// <summary>
        /// Components with the lower DrawOrder are drawn first, so alpha-blended systems render
        /// beneath additive ones.
        /// </summary>
        public const int AlphaBlendDrawOrder = 100;
        public const int AdditiveDrawOrder = 200;

        protected Texture2D texture;
        protected Vector2 origin;
        /// <summary>
        /// The number of simultaneous effects the pool is sized for; each effect can use up to
        /// maxNumParticles particles.
        /// </summary>
        private int howManyEffects;

        protected ParticleOld[] particles;
        /// <summary>
        /// Holds the particles that AddParticles may hand out; ActiveParticleCount is derived from
        /// its size.
        /// </summary>
        protected Queue<ParticleOld> freeParticles;

        protected int minNumParticles;
        protected int maxNumParticles;
        protected string textureFilename;
        protected float minInitialSpeed;
        protected float maxInitialSpeed;
        protected float minAcceleration;
        protected float maxAcceleration;
        protected float minRotationSpeed;
        protected float maxRotationSpeed;
        protected float minLifetime;
        protected float maxLifetime;
        protected float minScale;
        protected float maxScale;
        protected SpriteBlendMode spriteBlendMode;

        protected abstract void InitializeConstants();

        public int FreeParticleCount
        {
            get
            {
                return freeParticles.Count;
            }
        }
        public int ActiveParticleCount
        {
            get
            {
                return particles.Length - FreeParticleCount;
            }
        }

        protected ParticleSystemOld(Game game, int howManyEffects)
            : base(game)
        {
            this.howManyEffects = howManyEffects;
        }

        public override void Initialize()
        {
            InitializeConstants();

            // The pool holds enough for howManyEffects full-size bursts, e.g. 4 effects with
            // maxNumParticles 25 give 100 particles. It never grows, so requests beyond that are
            // dropped in AddParticles.
            particles = new ParticleOld[howManyEffects * maxNumParticles];
            freeParticles = new Queue<ParticleOld>(howManyEffects * maxNumParticles);
            for (int i = 0; i < particles.Length; ++i)
            {
                particles[i] = new ParticleOld();
                freeParticles.Enqueue(particles[i]);
            }
            // base.Initialize comes last because DrawableGameComponent.Initialize is what calls
            // LoadContent, which needs the textureFilename set by InitializeConstants above.
            base.Initialize();
        }

        public void FreeAllParticles()
        {
            // Clearing first keeps each particle in the queue only once, since some of them were
            // already queued as free.
            freeParticles.Clear();
            for (int i = 0; i < particles.Length; ++i)
            {
                particles[i].FreeParticle();
                freeParticles.Enqueue(particles[i]);
            }
        }

        protected override void LoadContent()
        {
            if (string.IsNullOrEmpty(textureFilename))
            {
                string message = "textureFilename wasn't set properly, so the particle system doesn't know what texture to load. Make sure your particle system's InitializeConstants function properly sets textureFilename.";
                throw new InvalidOperationException(message);
            }

            texture = GameCore.mContent.Load<Texture2D>(textureFilename);

            // This is integer division, so a 33-pixel-wide texture gets origin X 16; the origin
            // centres rotation and scaling on the sprite.
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            base.LoadContent();
        }

        public void AddParticles(Vector2 where)
        {
            // The cast truncates the random count toward zero. The loop stops early when the queue
            // runs dry, so an exhausted pool yields fewer particles rather than an error.
            int numParticles = (int)UtilityFunctions.GenerateRandomBetween(minNumParticles, maxNumParticles);
            for (int i = 0; i < numParticles && freeParticles.Count > 0; ++i)
            {
                ParticleOld p = freeParticles.Dequeue();
                InitializeParticle(p, where);
            }
        }

        protected virtual void InitializeParticle(ParticleOld p, Vector2 where)
        {
            Vector2 direction = PickRandomDirection();
            float velocity = UtilityFunctions.GenerateRandomBetween(minInitialSpeed, maxInitialSpeed);
            float acceleration = UtilityFunctions.GenerateRandomBetween(minAcceleration, maxAcceleration);
            float lifetime = UtilityFunctions.GenerateRandomBetween(minLifetime, maxLifetime);
            float scale = UtilityFunctions.GenerateRandomBetween(minScale, maxScale);
            float rotationSpeed = UtilityFunctions.GenerateRandomBetween(minRotationSpeed, maxRotationSpeed);

            // Velocity and acceleration share the same random direction, so with a positive
            // acceleration a particle speeds up along its path.
            p.Initialize(where, velocity * direction, acceleration * direction, lifetime, scale, rotationSpeed);
        }

        protected virtual Vector2 PickRandomDirection()
        {
            // An angle between 0 and 2π turned into its cosine and sine is a unit vector, so the
            // speed alone sets the length of the velocity.
            float angle = UtilityFunctions.GenerateRandomBetween(0f, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < particles.Length; ++i)
            {
                ParticleOld p = particles[i];
                if (p.bIsActive)
                {
                    p.Update(gameTime);
                    // Only particles that were active before this update and are inactive after it
                    // are queued, so a particle is not queued twice.
                    if (!p.bIsActive)
                    {
                        freeParticles.Enqueue(p);
                    }
                }
            }
            base.Update(gameTime);
        }

        public virtual float GetParticleScale(ParticleOld p, float normalizedLifetime)
        {
            // Scale grows from 75% of the particle's scale at birth to 100% at the end of its
            // life; halfway through it is 87.5%.
            return p.Scale * (.75f + .25f * normalizedLifetime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Every DrawParticle call, including overrides, happens between this Begin and the End
            // below, so an override cannot begin its own batch on this SpriteBatch.
            GameCore.mSpriteBatch.Begin(spriteBlendMode);

            for (int i = 0; i < particles.Length; ++i)
            {
                ParticleOld p = particles[i];
                if (p.bIsActive)
                {
                    float normalizedLifetime = p.TimeSinceStart / p.Lifetime;
                    // Alpha follows a parabola that is 0 at birth and at death and 1 at mid-life;
                    // at a quarter of the lifetime it is 4 × 0.25 × 0.75 = 0.75.
                    float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);
                    Color color = new Color(p.mColor.R, p.mColor.G, p.mColor.B, (byte)(alpha * p.mColor.A));
                    float scale = GetParticleScale(p, normalizedLifetime);
                    DrawParticle(p, color, scale);
                }
            }

            GameCore.mSpriteBatch.End();

            base.Draw(gameTime);
        }

        public virtual void DrawParticle(ParticleOld p, Color color, float scale)
        {
            // A static counter shared by all particle systems, raised once for each particle
            // drawn.
            ParticleOld.mParticlesRendered++;
            GameCore.mSpriteBatch.Draw(texture, p.mPosition, null, color, p.Rotation, origin, scale, SpriteEffects.None, 0.0f);
        }
    }
}
