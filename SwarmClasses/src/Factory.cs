using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LorlaRix;

namespace SwarmClasses
{
    /// <summary>
    /// Base the enemies attack. It starts built and damageable, regenerates without limit and has
    /// no turrets. Below 30% health it pulses red and beeps once a second.
    /// </summary>
    public class Factory : TowerBase
    {
        public float mTimeSinceDeath = 0;
        public float mResourceSpeed = 1.0f;

        // the seconds since the factory has gotten a new low health tick (tickspeed 1/s)
        private float fLowHealthTickTimer = 1.0f;

        public Factory()
        {
            bIsDamageable = true;
            bIsBuilt = true;
            mMaxHealth = 100;
            Health = 100;

            // reposition the damage bar, with some slight adjustments
            mDamageBar.mPositionOffset.Y = 8;
            mDamageBar.mPositionOffset.X += 4;

            // set this to true and forget about resource speed
            bInfiniteRegen = true;
            mRegenSpeed = GameGlobals.Settings.FactoryRegenSpeed;
            mResourceSpeed = GameGlobals.Settings.FactoryStartingResourceSpeed;

            ObjectBoundingRadiusPercentage = 3.5f;
        }

        public override void LoadContent()
        {
            mNormalModel = GameCore.mContent.Load<Model>("Content\\models\\factory");
            mBuildModel = GameCore.mContent.Load<Model>("Content\\models\\factory");
            ObjectScale = 0.055f;

            ObjectModel = mNormalModel;

            mDamageBar.LoadTextures();
            mDamageBar.BackgroundTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\BarBaseSide");


        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (bIsAlive)
            {
                // Kept at zero while alive, so the count restarts from zero after every death.
                mTimeSinceDeath = 0;

                // check the health levels and spit out a red pulse if it is dangerously low
                if (Health / mMaxHealth < 0.3f)
                {
                    // only spawn a red pulse every so often
                    if (fLowHealthTickTimer > 0)
                    {

                        // Counts down toward the next pulse. The first pulse fires about one
                        // second after health drops under 30%.
                        fLowHealthTickTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }
                    else
                    {
                        // Reset before spawning, so pulses stay one second apart while health
                        // remains low.
                        fLowHealthTickTimer = 1.0f;
                        // there is no burst rate for the shockwave effect, so just make sure we update it with the normal parameters
                        GameGlobals.Globals.mShockWaveParticleSystem.AddParticles(ScreenLocation, this, 0.25f, 0.5f, new Color(255, 25, 25, 160));
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Tower.LowHealth);
                    }
                }
            }
            else
            {
                // Grows only while dead. It gives the seconds since death for any code that reads
                // it.
                mTimeSinceDeath += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

        }
        /// <summary>
        /// Left empty on purpose so the base never gets turrets.
        /// </summary>
        public override void BuildTurrets()
        {
            // no turrets...
        }
    }
}
