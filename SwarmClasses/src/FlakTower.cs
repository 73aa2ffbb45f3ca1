/*
 * A level-one tower whose BuildTurrets gives it a single drawn, player-owned flak turret at angle
 * zero, with reload time and damage taken from Settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameGlobals;

namespace SwarmClasses
{
    public class FlakTower : TowerBase
    {
        public FlakTower()
            : base()
        {
            mTechLevel = TechLevel.Level1;
        }

        public override void BuildTurrets()
        {
            // Clearing first means repeated calls rebuild the turret list rather than stacking
            // turrets.
            mTurrets.Clear();

            FlakTurret flak = new FlakTurret(this, ObjectOwner.Player);
            flak.LoadContent();
            flak.ReloadTime = Settings.FlakReloadTime;
            flak.mProjectileDamage = Settings.FlakTowerDamage;
            flak.Angle = 0f;
            flak.bIsDrawn = true;
            mTurrets.Add(flak);
        }
    }
}
