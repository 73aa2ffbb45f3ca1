/*
 * Fills the main game screen's pop-up tip manager with the tutorial tips. Each tip is a
 * PopUpTipEntry that holds a title, body text, a radius scaling, a PopUpType, a delay, and a focus
 * target (an object, a type, or nothing), plus an optional wave requirement. The manager is
 * emptied first, then the general tips and the event tips are added. The tower-specific tips are
 * added only when the game is not running in trial mode. Several entries keep references to live
 * game objects and screen controls, so those must already exist when this method runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LorlaRix;
using LorlaRix.Sensor;
using LorlaRix.Graphics;
using LorlaRix.GUI;
using SwarmClasses;

using Microsoft.Xna.Framework.GamerServices;

namespace Swarm
{
    /// <summary>
    /// Base screen. Manages all drawing when screen is visible and handles states. Contains all screen specific logic.
    /// </summary>
    public partial class MainGameScreen : LorlaRix.Screen
    {
        /// <summary>
        /// A single wave generator, created when the type initializes and shared by every
        /// MainGameScreen instance because it is static.
        /// </summary>
        public static EnemyWaveGenerator mWaveGenerator = new EnemyWaveGenerator();

        /// <summary>
        /// Must run after the factories, the build slots, the player, mTier1RadialMenu and
        /// mLblSpecial are assigned, because each entry stores whatever reference those fields hold
        /// at call time; a null field stays null in its entry.
        /// </summary>
        public void SetupTutorialPopUpTips()
        {
            // Clearing first means a repeated call rebuilds the list instead of appending a second
            // copy of every tip.
            mPopUpTipManager.ClearAllEntries();

            // mRandom.Next(2) returns 0 or 1, so mFactories needs at least two entries and the
            // circle lands on one factory picked at random.
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Endless Swarm", "\tThis is a factory. The goal of Endless Swarm is to protect your two factories from the waves of enemies and stay alive as long as possible. To do this, you can build Towers, use your Constructor's Weapons, and use Superpowers.", 1.0f, PopUpType.Main, 3.0f, GameGlobals.Globals.mFactories[GameCore.mRandom.Next(2)], null, null));
            // Each char literal such as '\x87' is concatenated into the string as one character,
            // so the text and those codes must stay in this order for the sentence to read
            // correctly.
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Constructor", "\tThis is your Constructor.  Use " + '\x87' + " (Left Stick) to move.  Press " + '\x86' + " (Right Trigger) to fire your weapons. Your Constructor's health and energy is displayed in the bars to the left of the screen. You can collect resources faster by holding " + '\x82' + ".", 1.8f, PopUpType.Main, 0.5f, GameGlobals.Globals.mPlayer, null, null));
            // No object is given here, only typeof(TowerBase) with PopUpType.Tower, so this tip is
            // tied to a tower type rather than to one instance.
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Towers", "\tThis is a tower. Towers are the key to success in Endless Swarm. You can aim a tower by moving your Constructor over it and pressing the direction you wish it to aim using " + '\x88' + " (Right Stick). You can also use " + '\x8B' + " and " + '\x8C' + " to aim. You can repair towers by placing your Constructor over a tower and holding " + '\x81' + ".", 2.5f, PopUpType.Tower, 3.0f, null, typeof(SwarmClasses.TowerBase), null));
            // A delay of 0 and PopUpType.BuildMenu, focused on the radial menu control itself
            // rather than on a game object.
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Building Towers", "\tThis is the tower build menu.  To select a tower to build, use " + '\x87' + " (Left Stick) to press direction of the tower you wish to build.  When selected, the name and cost of the tower will be displayed.  Press " + '\x7F' + " to build the selected tower. You can also press " + '\x80' + " to close the menu.", 6.0f, PopUpType.BuildMenu, 0, mTier1RadialMenu, null, null));
            // mRandom.Next(8) yields an index from 0 to 7, so mBuildSlots must hold at least eight
            // slots. The trailing 2 is stored as the entry's wave requirement instead of the
            // default 1.
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Build Sites", "\tThis is a build site. Towers must be built on these locations.  Towers can be built on top of existing towers to replace them. Try building a tower now by moving your Constructor over a build site and pressing " + '\x7F' + ".", 3.0f, PopUpType.Main, 1.0f, GameGlobals.Globals.mBuildSlots[GameCore.mRandom.Next(8)], null, null, 2));
            // Focuses the mLblSpecial label with a wave requirement of 3. The next entry uses 4,
            // so these later tips carry rising wave numbers.
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Additional Abilities", "\tYour Constructor also has a shield and superpowers. Press " + '\x85' + " (Left Trigger) to use your shield. Press " + '\x89' + " (Left Shoulder) to change superpowers and " + '\x8A' + " (Right Shoulder) to use the selected superpower. Your shield drains energy when used and superpowers require half of your energy bar to use.", 8.0f, PopUpType.Main, 1.0f, mLblSpecial, null, null, 3));
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Additional Tips", "\tYour sheild will destroy anything that comes in contact with it, be sure to use it effectively. Remember to use your Superpowers and repair damaged towers. You can press start at any time to review the controls. Good Luck!", 1.8f, PopUpType.Main, 1.0f, GameGlobals.Globals.mPlayer, null, null, 4));
            // The last three entries have no focus target at all and are keyed only by their
            // PopUpType: player death, first factory lost, and second factory lost.
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Destroyed!", "\tYour Constructor has been destroyed! Dont worry though, as long as you have a factory remaining, your Constructor will be rebuilt.", 1.8f, PopUpType.PlayerDead, 0.6f, null, null, null));
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Factory Destroyed!", "\tOne of your factories have been destroyed! You will now gain resources at a slower rate. You need to be careful not to let the other factory be destroyed!", 2.25f, PopUpType.FirstFactoryDead, 0.6f, null, null, null));
            mPopUpTipManager.AddEntry(new PopUpTipEntry("Factories Destroyed!", "\tBoth of your factories have been destroyed! You will now only gain resources from killing enemies. Be careful though, if you die, it is game over!", 2.25f, PopUpType.SecondFactoryDead, 0.6f, null, null, null));

            // Guide.IsTrialMode comes from XNA GamerServices. In trial mode none of the following
            // rank and tower tips are added.
            if (!Guide.IsTrialMode)
            {
                // Same type and focus as the generic tower tip above but with a 3.25 delay against
                // 3.0, so both share TowerBase as their target.
                mPopUpTipManager.AddEntry(new PopUpTipEntry("Tower Ranks", "\tTowers can gain ranks the more kills they have. Each additional rank a tower receives gives it more health and damage. Ranks are granted at 10, 25, 50 kills. The current rank is displayed to the right of the tower. Look at the How to Play screen in the menu for more info.", 2.5f, PopUpType.Tower, 3.25f, null, typeof(SwarmClasses.TowerBase), null));
                mPopUpTipManager.AddEntry(new PopUpTipEntry("Machine Gun Tower", "\tThis tower is equipped with a simple dual barrelled machine gun. It is effective against enemies with low health.", 2.5f, PopUpType.Tower, 3.25f, null, typeof(SwarmClasses.DualMG), null));
                // The tower-specific entries from here on each name one concrete tower class and
                // use a 0.25 delay, while the DualMG entry uses 3.25.
                mPopUpTipManager.AddEntry(new PopUpTipEntry("Missile Tower", "\tThis tower is equipped with a basic missile launcher. It is effective at doing moderate damage to a single enemy.", 2.5f, PopUpType.Tower, 0.25f, null, typeof(SwarmClasses.MissileTowerA), null));
                mPopUpTipManager.AddEntry(new PopUpTipEntry("Laser Tower", "\tThis tower is equipped with a high energy output laser weapon system. It is effective at doing a good amount of concentrated damage to a single enemy.", 2.5f, PopUpType.Tower, 0.25f, null, typeof(SwarmClasses.LaserTower), null));
                mPopUpTipManager.AddEntry(new PopUpTipEntry("Flak Tower", "\tThis tower fires charges of flak up into the air which will then burst into tons of shrapnel, damaging any nearby enemies. It is effective at doing damage to a group of enemies all at once.", 2.5f, PopUpType.Tower, 0.25f, null, typeof(SwarmClasses.FlakTower), null));
                mPopUpTipManager.AddEntry(new PopUpTipEntry("Spread Tower", "\tThis tower fires a spread of bolts that will impale anything in their way. It is effective at doing damage to any enemies in a cone above it.", 2.5f, PopUpType.Tower, 0.25f, null, typeof(SwarmClasses.SpreadTower), null));
                mPopUpTipManager.AddEntry(new PopUpTipEntry("Homing Missile Tower", "\tThis tower is equiped with a missile launcher that fires homing missiles. The homing missles will lock onto the nearest enemy and guide themselves to the enemy.  This tower is very effective against single enemies.", 2.5f, PopUpType.Tower, 0.25f, null, typeof(SwarmClasses.HomingTower), null));
                mPopUpTipManager.AddEntry(new PopUpTipEntry("EMP Tower", "\tThis tower has a weapon that will shoot spheres of electro-magnetic radiation. Any enemies near the spheres will be drained of energy and eventually become disabled and fall to the ground. This tower is effective at disabling groups of enemies.", 2.5f, PopUpType.Tower, 0.25f, null, typeof(SwarmClasses.EMPTower), null));
                mPopUpTipManager.AddEntry(new PopUpTipEntry("Plague Tower", "\tThis tower is equiped with a plague cannon, which will shoot a mass of poison that will explode into a cloud. Any enemies that pass through the cloud will be infected with a plague that damages them over time. This tower is very effect at damaging groups of enemies.", 2.5f, PopUpType.Tower, 0.25f, null, typeof(SwarmClasses.PlagueTower), null));
            }
        }

        /// <summary>
        /// Static, so one value is shared by all instances of the screen.
        /// </summary>
        private static double time = 0.0f;
    }
}
