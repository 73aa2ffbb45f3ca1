/*
 * A turret that sets its projectile class to plague. When its content loads, it turns drawing on
 * and loads its own model at 0.3 scale. Firing is left to the base Turret.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;
using GameGlobals;


/*
 * This turret fires plague projectiles
 */

namespace SwarmClasses
{
    internal class PlagueTurret : Turret
    {
        public PlagueTurret(GameObject parentObject, ObjectOwner owner)
            : base(parentObject, owner)
        {
            ProjectileClass = ProjectileClass.Plague;
        }

        public override void LoadContent()
        {
            bIsDrawn = true;
            ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\plagueturret");
            ObjectScale = 0.3f;
        }
    }
}
