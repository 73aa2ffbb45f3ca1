using CoreClasses;
using Microsoft.Xna.Framework;
using GameGlobals;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;

namespace SwarmClasses
{
    #region Turret Classes

    // Fires laser projectiles with a short lifetime
    public class LaserTurret : Turret
    {
        // CONSTRUCTOR
        // Pass in the same exact params used in the constructor to this type's constructor as 
        // they need passed on to the Turret (or else it'll throw a default-ctor-not-implemented exception)
        public LaserTurret(GameObject parentObject, ObjectOwner owner)
            : base(parentObject, owner)
        {
            // Turrets fire lasers; the turret model is loaded separately in LoadContent.
            ProjectileClass = ProjectileClass.Laser;
        }





        // Create the model for the turret and load that model
        public override void LoadContent()
        {
            // Models come through the shared content manager, so turrets using this path share one
            // loaded asset.
            ObjectModel = GameCore.mContent.Load<Model>(@"Content\Models\laserturret");
            ObjectScale = 0.2f;

            bIsDrawn = true;
        }

    }
    #endregion
}
