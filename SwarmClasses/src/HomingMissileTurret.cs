/*
 * A missile turret that fires homing missiles. The constructor switches the projectile class.
 * LoadContent runs the base loading, then replaces the turret model, scale, muzzle offset and
 * loaded-missile model. DrawLoadedMissile shows the loaded homing missile at the muzzle, smaller
 * than the base turret's, growing as the reload progresses.
 */
using Microsoft.Xna.Framework;
using LorlaRix;

namespace SwarmClasses
{
    public class HomingMissileTurret : MissileTurret
    {
        #region Properties
        #endregion

        #region Methods
        public HomingMissileTurret(GameObject parentObject, GameGlobals.ObjectOwner owner)
            : base(parentObject, owner)
        {
            this.ProjectileClass = GameGlobals.ProjectileClass.HomingMissile;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            this.ObjectModel = GameCore.mContent.Load<Microsoft.Xna.Framework.Graphics.Model>("Content\\Models\\MissileTurret");
            this.ObjectScale = 0.22f;
            this.mMuzzleEndPointOffset = new Vector3(8f, 0, 0);
            mProjectileModel = GameCore.mContent.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Models/homingmissile");
        }

        public override void DrawLoadedMissile()
        {
            //how to draw the current missile
            float scaleFactor = mTimeSinceLastShot / ReloadTime;

            // For the first quarter of the reload no missile is shown.
            if (scaleFactor >= 0.25f)
            {
                float scale = 1f;
                
                // Between 0.25 and 0.75 of the reload the scale grows linearly; for example, 0.5
                // gives (0.5 − 0.25) / 0.5 = 0.5. Above 0.75 it stays at 1.
                if (scaleFactor >= 0.25f && scaleFactor <= 0.75f)
                {
                    scaleFactor -= .25f;
                    scale = scaleFactor / (.75f - .25f);

                }

                GameGlobals.Globals.mGlobalVector3 = Vector3.Zero;
                // Turns the model about Z to the turret's angle plus a quarter turn.
                GameGlobals.Globals.mGlobalVector3.Z = Angle + MathHelper.PiOver2;
                Vector3 missileRotation = GameGlobals.Globals.mGlobalVector3;

                GameGlobals.Globals.mGlobalVector3 = Vector3.Zero;
                GameGlobals.Globals.mGlobalVector3.Z = 5;
                Vector3 missileOffset = GameGlobals.Globals.mGlobalVector3;

                UtilityFunctions.DrawModel(mProjectileModel, this.MuzzleEndPoint,
                            missileRotation, 0.05f, scale);
            }
        }
        #endregion

    }
}
