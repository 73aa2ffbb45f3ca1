using LorlaRix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using GameGlobals;

namespace SwarmClasses
{
    public class CubeFighter : EnemyShip
    {
        /// <summary>
        /// Protected so callers have to go through CreateFromConfig, which checks the config's ship
        /// class.
        /// </summary>
        protected CubeFighter(EnemyConfig config)
            : base(config)
        {
            // this ship has a custom rotation
            mRotationalVelocity = new Vector3(0, 0, -5.0f);
        }

        public override void LoadContent()
        {
            this.ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\BasicCube");
            ObjectScale = 0.25f;
        }

        /// <summary>
        /// Creates the cube fighter with the specified configuration
        /// </summary>
        /// <param name="config">The configuration object</param>
        /// <returns>The configured ship, or null if the configuration is invalid</returns>
        public static CubeFighter CreateFromConfig(EnemyConfig config)
        {
            // confirm config is correct type
            if (config.mEnemyShipClass == EnemyShipClass.CubeFighter)
            {
                // Returns null for any other ship class, so callers must check the result for
                // null.
                CubeFighter newCubeFighter = new CubeFighter(config);
                return newCubeFighter;
            }
            else
            {
                return null;
            }
        }
    }
}
