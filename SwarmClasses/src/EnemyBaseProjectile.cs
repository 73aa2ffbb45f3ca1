/*
 * A projectile that reports the EnemyBase class and uses the sphere model at quarter scale;
 * everything else is inherited from Projectile.
 */
using LorlaRix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameGlobals;

namespace SwarmClasses
{
    public class EnemyBaseProjectile : Projectile
    {
        public override ProjectileClass ProjectileClass {
            get { return ProjectileClass.EnemyBase; }
        }

        public override void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>(@"Content\Models\Sphere");
            ObjectScale = .25f;
        }
    }
}
