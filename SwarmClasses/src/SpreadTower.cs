/*
 * A level-two player tower whose BuildTurrets replaces its turrets with a single spread turret.
 * That turret fans its shots over 15 degrees on each side of its aim and starts pointing along (0,
 * 1). It takes its shot count, reload time and damage from Settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LorlaRix;
using CoreClasses;

using GameGlobals;

namespace SwarmClasses
{
    public class SpreadTower : TowerBase
    {
        public SpreadTower()
        {
            mTechLevel = TechLevel.Level2;
        }

        public override void BuildTurrets()
        {

            // Clearing first stops repeated calls from stacking extra turrets.
            mTurrets.Clear();

            // initial turret variables
            float defaultSpreadRange = MathHelper.ToRadians(15);
            int defaultNumShots = Settings.SpreadShotCount;

            Turret turret;

            turret = new SpreadTurret(this, ObjectOwner.Player, defaultSpreadRange, defaultNumShots);
            turret.bRandomizeFirstShot = false;
            
            turret.LoadContent();
            // offset the muzzle ep a little so it spreads out relative to the turret not the center
            turret.mMuzzleEndPointOffset = new Vector3(7.0f, 0.0f, 0.0f);
            turret.Direction = new Vector2(0, 1);
            turret.mMuzzleVelocity = 150.0f;
            
            turret.ReloadTime = Settings.SpreadReloadTime;
            turret.mProjectileDamage = Settings.SpreadTowerDamage;
            mTurrets.Add(turret);
        }
    }
}
