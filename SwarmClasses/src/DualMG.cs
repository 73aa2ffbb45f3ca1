/*
 * Adds a two-barrel machine-gun tower that fires in bursts. BuildTurrets makes two turrets with
 * mirrored muzzle offsets, and only the first one is drawn. After each successful volley,
 * ShootTurrets counts shots and rewrites every turret's ReloadTime. Most volleys get the short
 * burst reload, and the last volley of a burst gets the long reload and resets the count.
 */
using LorlaRix;
using Microsoft.Xna.Framework;

using GameGlobals;
using Microsoft.Xna.Framework.Graphics;

namespace SwarmClasses
{
    public class DualMG : TowerBase
    {
        /// <summary>
        /// Counts the successful ShootTurrets calls in the current burst and is reset to 0 once a
        /// burst completes.
        /// </summary>
        protected int mNumShotsThisBurst = 0;
        public DualMG()
        {
            mTechLevel = TechLevel.Level1;
        }
        #region Member Functions
        public override void BuildTurrets()
        {
            mTurrets.Clear();
            Turret t = new Turret(this, ObjectOwner.Player);
            // This must be false before ReloadTime is assigned. Otherwise each ReloadTime write,
            // here and in ShootTurrets, would randomise the reload timer and clear bCanShoot.
            t.bRandomizeFirstShot = false;
            t.bIsDrawn = true;
            t.ObjectModel = GameCore.mContent.Load<Model>(@"Content\models\dualmgturret");
            t.mProjectileDamage = Settings.DualMGTowerDamage;
            t.ObjectScale = .2f;
            t.mMuzzleEndPointOffset = new Vector3(8, -1.3f, 0);
            t.Direction = new Vector2(0, 1);
            t.mMuzzleVelocity = 100;
            t.ReloadTime = Settings.DualMGReloadTime;


            Turret secondTurret = new Turret(this, ObjectOwner.Player);
            secondTurret.mProjectileDamage = Settings.DualMGTowerDamage;
            secondTurret.bRandomizeFirstShot = false;
            secondTurret.bIsDrawn = false;
            secondTurret.ObjectScale = 3.0f;
            // This mirrors the first turret's Y offset of -1.3, so the two shots leave from either
            // side of the single drawn model.
            secondTurret.mMuzzleEndPointOffset = new Vector3(8, 1.3f, 0);
            secondTurret.Direction = new Vector2(0, 1);
            secondTurret.mMuzzleVelocity = 100;
            secondTurret.ReloadTime = Settings.DualMGReloadTime;

            mTurrets.Add(t);
            mTurrets.Add(secondTurret);
        }
        public override bool ShootTurrets()
        {
            if(base.ShootTurrets())
            {
                mNumShotsThisBurst++;
                // With a burst count of 3, shots 1 and 2 leave the burst reload in place, and shot
                // 3 resets the counter and switches to the long reload.
                if (mNumShotsThisBurst >= Settings.DualMGBurstShotCount)
                {
                    mNumShotsThisBurst = 0;
                    for (int i = 0; i < mTurrets.Count; i++)
                    {
                        Turret t = mTurrets[i];
                        t.ReloadTime = Settings.DualMGReloadTime;
                    }
                }
                else
                {
                    for (int i = 0; i < mTurrets.Count; i++)
                    {
                        Turret t = mTurrets[i];
                        t.ReloadTime = Settings.DualMGBurstReloadTime;
                    }
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
