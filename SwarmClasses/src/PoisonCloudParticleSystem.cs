/*
 * A particle system that spawns yellow-green, additively blended smoke particles.
 * InitializeConstants sets the base ranges, and the four-argument AddParticles scales size and
 * lifetime before handing off to the base emitter.
 */
using System.Linq;
using LorlaRix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SwarmClasses
{
    /// <summary>
    /// A particle system for yellow-green poison clouds built from slowly
    /// drifting smoke particles.
    /// </summary>
    public class PoisonCloudParticleSystem : CoreClasses.ParticleSystemOld
    {

        public PoisonCloudParticleSystem(Game game, int howManyEffects)
            : base(game, howManyEffects)
        {
        }

        protected override void InitializeConstants()
        {
            textureFilename = @"Content\Textures\smoke";

            minInitialSpeed = 2;
            maxInitialSpeed = 8;

            minAcceleration = -2;
            maxAcceleration = -5;

            minRotationSpeed = -MathHelper.PiOver4 / 4.0f;
            maxRotationSpeed = MathHelper.PiOver4 / 4.0f;

            DrawOrder = 100;

            spriteBlendMode = SpriteBlendMode.Additive;

            minNumParticles = 2;
            maxNumParticles = 3;
        }

        protected override void InitializeParticle(CoreClasses.ParticleOld p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            p.mColor = Color.YellowGreen;
        }

        public virtual void AddParticles(Vector2 where, GameObject gameObject)
        {
            // Uses full scale and lifetime: sizes 0.3 to 0.6 and lifetimes 0.75 to 1.25.
            AddParticles(where, gameObject, 1f, 1f);
        }

        public virtual void AddParticles(Vector2 where, GameObject gameObject, float scalePercentage, float lifeTimePercentage)
        {
            // With scalePercentage 0.5, particles get scale 0.15 to 0.3; lifeTimePercentage 0.2
            // gives lifetimes 0.15 to 0.25.
            minScale = .3f * scalePercentage;
            maxScale = .6f * scalePercentage;

            // These speeds replace the 2 to 8 set in InitializeConstants. Like the scale and
            // lifetime ranges, they stay in the shared fields for every later emission.
            minInitialSpeed = 1f;
            maxInitialSpeed = 3.5f;

            minLifetime = .75f * lifeTimePercentage;
            maxLifetime = 1.25f * lifeTimePercentage;

            AddParticles(where);
        }
    }
}
