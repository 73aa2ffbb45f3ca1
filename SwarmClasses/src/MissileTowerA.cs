/*
 * A level-1 tower carrying one player-owned missile turret. BuildTurrets sets the turret's reload
 * time and damage from the game settings.
 */
using Microsoft.Xna.Framework;
using LorlaRix;

namespace SwarmClasses
{
    public class MissileTowerA : TowerBase
    {
        public MissileTowerA()
            : base()
        {
            this.mTechLevel = TowerBase.TechLevel.Level1;
        }

        public override void BuildTurrets()
        {
            // Clearing first means repeated calls replace the turret rather than adding more.
            this.mTurrets.Clear();

            MissileTurret turret = new MissileTurret(this, GameGlobals.ObjectOwner.Player);
            turret.LoadContent();
            turret.mMuzzleEndPointOffset = new Vector3(8, 0, 0);
            turret.ReloadTime = GameGlobals.Settings.MissileReloadTime;
            turret.mProjectileDamage = GameGlobals.Settings.MissileTowerDamage;
            turret.Angle = 0;
            this.mTurrets.Add(turret);
        }
    }
}
