using Microsoft.Xna.Framework;

namespace SwarmClasses
{
    /// <summary>
    /// Tower with one purple laser turret.
    /// </summary>
    public class LaserTower : TowerBase
    {
        public LaserTower()
        {
            mTechLevel = TechLevel.Level1;
        }

        public override void BuildTurrets()
        {
            // The list is cleared first, so calling BuildTurrets again replaces the turret and
            // does not add a second one.
            mTurrets.Clear();

            LaserTurret turret = new LaserTurret(this, GameGlobals.ObjectOwner.Player);
            // LoadContent runs before the settings below, so these values overwrite any defaults
            // it sets.
            turret.LoadContent();
            turret.mMuzzleEndPointOffset = new Vector3(11, 0, 0);
            turret.Angle = 0;
            turret.mProjectileDamage = GameGlobals.Settings.LaserTowerDamage;
            turret.mLaser.mLaserSize = 1f;
            turret.ReloadTime = GameGlobals.Settings.LaserReloadTime;
            turret.mLaser.mShootDuration = GameGlobals.Settings.LaserShootDuration;
            turret.mLaser.mLaserColor = new Microsoft.Xna.Framework.Graphics.Color(138, 43, 226);

            mTurrets.Add(turret);
        }
    }
}
