using Microsoft.Xna.Framework;
using GameGlobals;

namespace SwarmClasses
{
    /// <summary>
    /// Tier-two tower with one homing missile turret.
    /// </summary>
    public class HomingTower : TowerBase
    {
        public HomingTower()
        {
            mTechLevel = TechLevel.Level2;
        }

        public override void BuildTurrets()
        {
            // The list is cleared first, so building again does not add a second turret.
            mTurrets.Clear();

            HomingMissileTurret turret = new HomingMissileTurret(this, ObjectOwner.Player);
            // LoadContent runs first so the reload time and damage set below overwrite its
            // defaults.
            turret.LoadContent();
            turret.ReloadTime = Settings.HomingReloadTime;
            turret.Angle = 0;
            turret.bIsDrawn = true;

            turret.mProjectileDamage = Settings.HomingTowerDamage;

            mTurrets.Add(turret);
        }
    }
}
