using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using LorlaRix;
using CoreClasses;
using GameGlobals;

namespace SwarmClasses
{
    /// <summary>
    /// Turret that fires mNumShots projectiles fanned across ±mSpreadRange radians around the
    /// current aim angle.
    /// </summary>
    public class SpreadTurret : Turret
    {
        // range the spread is capable of
        public float mSpreadRange = MathHelper.ToRadians(10.0f);
        public int mNumShots = 5;

        public SpreadTurret(GameObject parentObject, ObjectOwner owner, 
            float spreadRange, int numShots)
            : base(parentObject, owner)
        {
            mSpreadRange = spreadRange;
            mNumShots = numShots;

            ProjectileClass = ProjectileClass.Spread;
        }

        /// <summary>
        /// The fan follows from the spacing. Example: for 5 shots over ±15 degrees the step is 6
        /// degrees and the angles are -12, -6, 0, 6 and 12 degrees from the aim. Only the last
        /// projectile is returned.
        /// </summary>
        public override Projectile Shoot()
        {
            if (!bCanShoot)
                return null;

            // we don't need the line
            bUpdateAimingLine = false;

            float curAngle = Angle;
            
            // find the minimum and maximum values plus their difference
            float min = curAngle - mSpreadRange;
            float max = mSpreadRange * 2.0f;
            float between = max / mNumShots;

            // shift by half a step so the fan is symetrical around the aim
            float even = between * 0.5f;
            Projectile ret = null;

            for (int i = 0; i < mNumShots; ++i)
            {
                // always able to shoot
                bCanShoot = true;

                // fire each one from its spot
                Angle = min + (between * i) + even;
                ret = base.Shoot();
            }

            // The aim angle and aiming line are restored so the fan does not leave the turret
            // pointing at its last shot.
            Angle = curAngle;
            bUpdateAimingLine = true;
            return ret;
        }

        public override void LoadContent()
        {
            bIsDrawn = true;
            ObjectModel = GameCore.mContent.Load<Model>("Content\\Models\\spreadturret");
            ObjectScale = 0.2f;
        }
    }
}
