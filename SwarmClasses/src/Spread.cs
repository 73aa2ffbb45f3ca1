/*
 * A projectile that loads a small spread model at scale 0.08, always deals 2 damage and reports
 * itself as the Spread class. Drawing is left to the base projectile.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using LorlaRix;

namespace SwarmClasses
{
    public class Spread : Projectile
    {
        public const float DefaultDamage = 2.0f;
        public override void ActivateProjectile()
        {
            base.ActivateProjectile();
            // Set after the base call, so this value replaces whatever damage the base activation
            // assigned.
            mDamage = DefaultDamage;
        }

        public override GameGlobals.ProjectileClass ProjectileClass
        {
            get
            {
                return GameGlobals.ProjectileClass.Spread;
            }
        }

        public override void LoadContent()
        {
            ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\spreadprojectile");
            ObjectScale = 0.08f;
        }
        public override void Draw()
        {
            base.Draw();
        }
    }
}
