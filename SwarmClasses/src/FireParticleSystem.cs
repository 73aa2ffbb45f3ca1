using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using LorlaRix;
using CoreClasses;
using GameGlobals;

namespace SwarmClasses
{
    /// <summary>
    /// A particle system that move around in the world, resembling a burning flame.
    /// Well, orange smoke really.
    /// </summary>
    public class FireParticleSystem : ParticleSystemOld
    {
        public FireParticleSystem(Game game, int howManyEffects)
            : base(game, howManyEffects)
        {
        }

        protected override void InitializeConstants()
        {
            textureFilename = "Content\\Textures\\explosion";

            minInitialSpeed = 0;
            maxInitialSpeed = 50;

            // The minimum is larger than the maximum here, so any code drawing a value between
            // them gets a reversed range.
            minAcceleration = -2;
            maxAcceleration = -5;

            minLifetime = 0.25f;
            maxLifetime = 0.5f;

            minScale = 0.15f;
            maxScale = 0.3f;

            minNumParticles = 2;
            maxNumParticles = 4;

            minRotationSpeed = -MathHelper.Pi / 4;
            maxRotationSpeed = MathHelper.Pi / 4;

            // additive blending is very good at creating fire effects
            spriteBlendMode = SpriteBlendMode.Additive;

            DrawOrder = 100;
        }

        protected override void InitializeParticle(ParticleOld p, Vector2 where)
        {
            // Nudge the spawn point up to 5 units either side so the particles of one emission
            // don't all start from the same point.
            base.InitializeParticle(p, where + new Vector2(UtilityFunctions.GenerateRandomBetween(-5, 5), 0));

            // Slow particles (speed under 25, out of a 0 to 50 range) are tinted blue and faster
            // ones orange, so speed alone decides the colour.
            if (p.mVelocity.Length() < 25)
            {
                p.mColor = new Color(25, 25, 255);
            }
            else
            {
                // make every particle a little ball of fire
                p.mColor = Color.Orange;
            }
        }

        /// <summary>
        /// The y component is negative, so on screen this points up; x stays within 0.1 either
        /// side, which keeps the spread narrow.
        /// </summary>
        protected override Vector2 PickRandomDirection()
        {
            // a random angle between -5 and 5 degrees off of "vertical up" (y+)
            return new Vector2(UtilityFunctions.GenerateRandomBetween(-.1f, .1f), -.9f);
        }
    }
}
