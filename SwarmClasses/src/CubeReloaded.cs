/*
 * An enemy ship that spins about its Z axis at 6 units per second and loads a cube fighter model
 * at quarter scale. The constructor is protected, so outside code gets instances from
 * CreateFromConfig. It returns a ship only when the config names this class, and null otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LorlaRix;
using GameGlobals;

namespace SwarmClasses
{
    public class CubeReloaded : EnemyShip
    {
        protected CubeReloaded(EnemyConfig config)
            : base(config)
        {
            mRotationalVelocity = new Vector3(0.0f, 0.0f, 6.0f);
        }

        public override void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\CubeFighter");
            ObjectScale = 0.25f;
        }

        #region Static public methods

        static public CubeReloaded CreateFromConfig(EnemyConfig config)
        {

            if (config.mEnemyShipClass == EnemyShipClass.CubeReloaded)
            {
                CubeReloaded ship = new CubeReloaded(config);
                return ship;
            }
            return null;
        }

        #endregion
    }
}
