/*
 * An enemy ship type that spins steadily about X and loads its own model, with a bounding radius
 * percentage of 2. Instances come only from CreateFromConfig.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using LorlaRix;

namespace SwarmClasses
{
    public class Napalmer : EnemyShip
    {
        #region Properties

        //static properties are in the base class

        #endregion

        #region Methods
        protected Napalmer(EnemyConfig config)
            :
            base(config)
	    {
            // Constant spin about X, set once at construction.
            mRotationalVelocity = new Vector3(3, 0, 0);
        }

        public override void LoadContent()
        {
            this.ObjectModel = GameCore.mContent.Load<Microsoft.Xna.Framework.Graphics.Model>("Content\\Models\\Napalmer");
            this.ObjectScale = 0.15f;
            this.ObjectBoundingRadiusPercentage = 2f;
        }

        public static Napalmer CreateFromConfig(EnemyConfig config)
        {
            // A config of any other ship class yields null instead of a Napalmer.
            if (GameGlobals.EnemyShipClass.Napalmer == config.mEnemyShipClass)
            {
                Napalmer createdNapalmer = new Napalmer(config);
                return createdNapalmer;

            }
            return null;
        }
        #endregion

    }
}
