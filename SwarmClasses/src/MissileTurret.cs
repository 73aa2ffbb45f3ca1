/*
 * A turret that launches Missile projectiles. Draw renders the turret, then a preview of the
 * loaded missile at the muzzle. The preview appears after a quarter of the reload and reaches full
 * size at three quarters. DrawLoadedMissile is virtual so subclasses can draw a different missile.
 */
using Microsoft.Xna.Framework;
using LorlaRix;

namespace SwarmClasses
{
    public class MissileTurret : Turret
    {
        #region Properties
        #endregion

        #region Methods
        protected Microsoft.Xna.Framework.Graphics.Model mProjectileModel;

        public MissileTurret(GameObject parentObject, GameGlobals.ObjectOwner owner)
            : base(parentObject, owner)
        {
            this.ProjectileClass = GameGlobals.ProjectileClass.Missile;
        }

        public override void LoadContent()
        {
            bIsDrawn = true;
            this.ObjectModel = GameCore.mContent.Load<Microsoft.Xna.Framework.Graphics.Model>("Content\\Models\\missileturret");
            this.ObjectScale = 0.2f;
            // Used only for the loaded-missile preview; subclasses replace it with their own
            // model.
            mProjectileModel = GameCore.mContent.Load<Microsoft.Xna.Framework.Graphics.Model>("Content/Models/missile");
        }

        public virtual void DrawLoadedMissile()
        {
            //how to draw the current missile
            float scaleFactor = mTimeSinceLastShot / ReloadTime;

            // The ratio is the share of the reload elapsed; for example, 0.6 gives a scale of (0.6
            // − 0.25) / 0.5 = 0.7.
            if (scaleFactor >= 0.25f)
            {
                float scale = 1f;

                if (scaleFactor >= 0.25f && scaleFactor <= 0.75f)
                {
                    scaleFactor -= .25f;
                    scale = scaleFactor / (.75f - .25f);

                }

                GameGlobals.Globals.mGlobalVector3 = Vector3.Zero;
                GameGlobals.Globals.mGlobalVector3.Z = Angle + MathHelper.PiOver2;
                UtilityFunctions.DrawModel(mProjectileModel, this.MuzzleEndPoint,
                            GameGlobals.Globals.mGlobalVector3, 0.15f, scale);
            }

        }

        public override void Draw()
        {
            base.Draw();
            // The preview is drawn after the turret so it appears on top.
            DrawLoadedMissile();
        }
        #endregion
    }
}
