using System.Linq;

using GameGlobals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SwarmClasses
{
    // New tower type
    public class PlagueTower : TowerBase
    {
        // CONSTRUCTOR
        public PlagueTower()
        {
            // Tech level - THIS IS important as this determines if growth spreads from the tower
            mTechLevel = TechLevel.Level2;
        }








        // Build the turret(s) for this tower
        public override void BuildTurrets()
        {
            // Reset/clear the list in case method called more than once, for some reason
            mTurrets.Clear();


            // Plague turret!
            Turret leftTurret = new PlagueTurret(this, ObjectOwner.Player);
            // Fires its first shot on the normal schedule, not at a random offset.
            leftTurret.bRandomizeFirstShot = false;
            // Loaded before the muzzle and direction settings, so LoadContent cannot override
            // them.
            leftTurret.LoadContent();
            // Muzzle sits 12 units along the turret's local X axis.
            leftTurret.mMuzzleEndPointOffset = new Vector3(12.0f, 0.0f, 0.0f);
            leftTurret.Direction = new Vector2(0.0f, 1.0f);
            leftTurret.mMuzzleVelocity = 75.0f;
            // Example: one shot every 4 seconds at 25 damage is 6.25 damage per second per target
            // hit.
            leftTurret.ReloadTime = Settings.PlagueReloadTime;
            leftTurret.mProjectileDamage = Settings.PlagueTowerDamage;
            mTurrets.Add(leftTurret);
        }
    }
}
