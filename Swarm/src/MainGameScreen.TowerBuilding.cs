/*
 * Turns a radial-menu pick into a tower placed in the build slot a player has selected. It covers
 * player 1's second tier and both tiers for player 2. Each handler does nothing while either
 * pop-up is visible or while the player's active slot is -1. Otherwise it maps the picked index to
 * one tower type, a resource price and the wave it unlocks at. A failed check writes a red message
 * above that player and plays a buzz. A passed one charges the price, stores the tower in the
 * shared mTowers array at that slot, copies the slot position and owner onto it and closes the
 * menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using LorlaRix;
using CoreClasses;
using SwarmClasses;

namespace Swarm
{
    public partial class MainGameScreen : Screen
    {
        #region Method Section
        /// <summary>
        /// Handles a pick on player 1's second-tier menu. Index 0 does nothing. Indexes 1 to 4 cost
        /// 600, 550, 380 and 300 resources and unlock at waves 8, 7, 6 and 5. Any other index
        /// leaves towerToBuild null, so nothing is charged or built.
        /// </summary>
        public void BuildTier2Tower(int SelectedIndex, float Angle)
        {
            // Both pop-ups must be hidden and a slot must be chosen, or the call returns with no
            // feedback. mActiveBuildSlot indexes both mTowers and mBuildSlots below, so the -1
            // case has to be kept out here.
            if (!mPopUpTip.Visible && !mUnlockRestartPopUp.Visible && GameGlobals.Globals.mActiveBuildSlot != -1)
            {
                // towerToBuild stays null and fResourceCost stays 0 unless one item's checks all
                // pass. The final block keys off that null.
                TowerBase towerToBuild = null;
                float fResourceCost = 0;
                
                // Index 0 has no action on this menu. In BuildTier1TowerForPlayer2, index 0 is the
                // entry that opens a tier 2 menu instead.
                if (SelectedIndex == 0)
                { 
                    return;
                }
                if (SelectedIndex == 1)
                {//Plague Tower
                    // The wave check comes before the resource check in this else-if chain, so a
                    // player short on both sees "Technology Locked". For example, at wave 7 with
                    // 700 resources the lock message shows, and at wave 8 with 500 the resource
                    // message shows.
                    if (GameGlobals.Globals.mResources >= 600 && EnemyManager.WaveNumber >= 8)
                    {
                        towerToBuild = new PlagueTower();
                        fResourceCost = 600f;
                    }
                    else if (EnemyManager.WaveNumber < 8)
                    {
                        // The five feedback fields are set as a group: full alpha, red, 180 units
                        // above the player's screen position (smaller Y is higher on an XNA
                        // screen), and the display time reset to 0.
                        mPlayer1FeedbackText = "Technology Locked";
                        mPlayer1FeedBackTextAlpha = 1;
                        mPlayer1FeedBackTextColor = Color.Red;
                        mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
                        mPlayer1FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources < 600)
                    {
                        mPlayer1FeedbackText = "Not Enough Resources";
                        mPlayer1FeedBackTextAlpha = 1;
                        mPlayer1FeedBackTextColor = Color.Red;
                        mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
                        mPlayer1FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 2)
                {//EMP Tower
                    // Same pattern as the Plague entry, with a price of 550 and an unlock at wave
                    // 7.
                    if (GameGlobals.Globals.mResources >= 550 && EnemyManager.WaveNumber >= 7)
                    {
                        towerToBuild = new EMPTower();
                        fResourceCost = 550f;
                    }
                    else if (EnemyManager.WaveNumber < 7)
                    {
                        mPlayer1FeedbackText = "Technology Locked";
                        mPlayer1FeedBackTextAlpha = 1;
                        mPlayer1FeedBackTextColor = Color.Red;
                        mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
                        mPlayer1FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources < 550)
                    {
                        mPlayer1FeedbackText = "Not Enough Resources";
                        mPlayer1FeedBackTextAlpha = 1;
                        mPlayer1FeedBackTextColor = Color.Red;
                        mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
                        mPlayer1FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 3)
                {//Homing Rocket Pod
                    // Homing Rocket Pod costs 380 resources and is available from wave 6.
                    if (GameGlobals.Globals.mResources >= 380 && EnemyManager.WaveNumber >= 6)
                    {
                        towerToBuild = new HomingTower();
                        fResourceCost = 380f;
                    }
                    else if (EnemyManager.WaveNumber < 6)
                    {
                        mPlayer1FeedbackText = "Technology Locked";
                        mPlayer1FeedBackTextAlpha = 1;
                        mPlayer1FeedBackTextColor = Color.Red;
                        mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
                        mPlayer1FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources < 380)
                    {
                        mPlayer1FeedbackText = "Not Enough Resources";
                        mPlayer1FeedBackTextAlpha = 1;
                        mPlayer1FeedBackTextColor = Color.Red;
                        mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
                        mPlayer1FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 4)
                {//Spread Beam
                    // Spread Beam costs 300 from wave 5. That is the same wave
                    // BuildTier1TowerForPlayer2 requires before it opens a tier 2 menu.
                    if (GameGlobals.Globals.mResources >= 300 && EnemyManager.WaveNumber >= 5)
                    {
                        towerToBuild = new SpreadTower();
                        fResourceCost = 300f;
                    }
                    else if (EnemyManager.WaveNumber < 5)
                    {
                        mPlayer1FeedbackText = "Technology Locked";
                        mPlayer1FeedBackTextAlpha = 1;
                        mPlayer1FeedBackTextColor = Color.Red;
                        mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
                        mPlayer1FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources < 300)
                    {
                        mPlayer1FeedbackText = "Not Enough Resources";
                        mPlayer1FeedBackTextAlpha = 1;
                        mPlayer1FeedBackTextColor = Color.Red;
                        mPlayer1FeedBackTextLocation = GameGlobals.Globals.mPlayer.ScreenLocation - new Vector2(0, 180);
                        mPlayer1FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }

                // This point is reached only when an item set towerToBuild. Every failing branch
                // above has already returned.
                if (towerToBuild != null)
                {
                    // An existing tower in the slot is replaced. The new tower inherits its Rank,
                    // and the old reference is cleared before the slot is refilled. The full
                    // listed price is still charged, so building a Plague Tower over a ranked
                    // tower costs 600.
                    if (GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot] != null)
                    {
                        towerToBuild.Rank = GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot].Rank;
                        GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot] = null;
                    }
                    // Resources are deducted only here, after every check for the picked item has
                    // passed.
                    GameGlobals.Globals.mResources -= fResourceCost;
                    GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Tower.TowerBuild);
                    // The tower is stored in the slot and LoadContent runs first. Only then are
                    // mPosition and mOwningObject copied from the build slot and the player.
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot] = towerToBuild;
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot].LoadContent();
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot].mPosition =
                        GameGlobals.Globals.mBuildSlots[GameGlobals.Globals.mActiveBuildSlot].mPosition;
                    // mOwningObject ties the tower to player 1. The player 2 handlers assign
                    // mPlayer2 here instead.
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot].mOwningObject = GameGlobals.Globals.mPlayer;
                    // The menu is closed only on a successful build. The failed-check branches
                    // above return without closing it.
                    mTier2RadialMenu.Close();
                }
            }
        }

        /// <summary>
        /// Handles a pick on player 2's first-tier menu, charged to mResources2. Index 0 opens
        /// player 2's tier 2 menu. Indexes 1 to 4 cost 220, 180, 140 and 100 and unlock at waves 4,
        /// 3, 2 and 1.
        /// </summary>
        public void BuildTier1TowerForPlayer2(int SelectedIndex, float Angle)
        {
            if (!mPopUpTip.Visible && !mUnlockRestartPopUp.Visible && GameGlobals.Globals.mActiveBuildSlot2 != -1)
            {
                TowerBase towerToBuild = null;
                float fResourceCost = 0;
                if (SelectedIndex == 0)
                {//Show Tech Tree
                    // Tier 2 needs wave 5 or later and a non-trial game, checked live through
                    // XNA's Guide.IsTrialMode. Failing either test shows "Tier 2 Locked".
                    if (EnemyManager.WaveNumber >= 5 && !Guide.IsTrialMode)
                    {
                        // This path swaps player 2's tier 1 menu for the tier 2 menu and builds
                        // nothing.
                        mTier1RadialMenu2.Close();
                        mTier2RadialMenu2.Open();
                        return;
                    }
                    else
                    {
                        mPlayer2FeedbackText = "Tier 2 Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        // Player 2's messages are anchored to mPlayer2 and use the mPlayer2
                        // feedback fields, separate from player 1's.
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }

                if (SelectedIndex == 1)
                {//Flak Tower
                    // When bStartedInTrialMode is set, the wave requirement is skipped and only
                    // resources are checked. For example, a trial-started game at wave 1 with 250
                    // resources builds a Flak Tower for 220, leaving 30.
                    if (GameGlobals.Globals.mResources2 >= 220 && (bStartedInTrialMode || EnemyManager.WaveNumber >= 4))
                    {
                        towerToBuild = new FlakTower();
                        fResourceCost = 220;
                    }
                    else if (!bStartedInTrialMode && EnemyManager.WaveNumber < 4)
                    {
                        mPlayer2FeedbackText = "Technology Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources2 < 220)
                    {
                        mPlayer2FeedbackText = "Not Enough Resources";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 2)
                {//Laser Tower
                    // Laser Tower costs 180 from wave 3, or at any wave when bStartedInTrialMode
                    // is set.
                    if (GameGlobals.Globals.mResources2 >= 180 && (bStartedInTrialMode || EnemyManager.WaveNumber >= 3))
                    {
                        towerToBuild = new LaserTower();
                        fResourceCost = 180;
                    }
                    else if (!bStartedInTrialMode && EnemyManager.WaveNumber < 3)
                    {
                        mPlayer2FeedbackText = "Technology Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources2 < 180)
                    {
                        mPlayer2FeedbackText = "Not Enough Resources";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 3)
                {//Missile Pod
                    // Missile Pod costs 140 from wave 2, with the same bStartedInTrialMode bypass.
                    if (GameGlobals.Globals.mResources2 >= 140 && (bStartedInTrialMode || EnemyManager.WaveNumber >= 2))
                    {
                        towerToBuild = new MissileTowerA();
                        fResourceCost = 140;
                    }
                    else if (!bStartedInTrialMode && EnemyManager.WaveNumber < 2)
                    {
                        mPlayer2FeedbackText = "Technology Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources2 < 140)
                    {
                        mPlayer2FeedbackText = "Not Enough Resources";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 4)
                {//Dual MG
                    // Dual MG costs 100 from wave 1. Unlike the three entries above, this first
                    // test has no bStartedInTrialMode term.
                    if (GameGlobals.Globals.mResources2 >= 100 && EnemyManager.WaveNumber >= 1)
                    {
                        towerToBuild = new DualMG();
                        fResourceCost = 100;
                    }
                    else if (!bStartedInTrialMode && EnemyManager.WaveNumber < 1)
                    {
                        mPlayer2FeedbackText = "Technology Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources2 < 100)
                    {
                        mPlayer2FeedbackText = "Not Enough Resources";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                // Same placement sequence as BuildTier2Tower, but using mActiveBuildSlot2,
                // mResources2 and mPlayer2. Both players share one mTowers array, so the slot
                // index alone decides which entry is replaced.
                if (towerToBuild != null)
                {
                    // A tower already in this slot passes on its Rank. For example, replacing a
                    // Rank 2 tower with a Flak Tower gives a Rank 2 Flak Tower and still costs
                    // 220.
                    if (GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2] != null)
                    {
                        towerToBuild.Rank = GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].Rank;
                        GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2] = null;
                    }
                    GameGlobals.Globals.mResources2 -= fResourceCost;
                    GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Tower.TowerBuild);
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2] = towerToBuild;
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].LoadContent();
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].mPosition =
                        GameGlobals.Globals.mBuildSlots[GameGlobals.Globals.mActiveBuildSlot2].mPosition;
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].mOwningObject = GameGlobals.Globals.mPlayer2;
                    // Closes only player 2's tier 1 menu, the one that produced this pick.
                    mTier1RadialMenu2.Close();
                }
            }
        }

        /// <summary>
        /// Player 2's counterpart of BuildTier2Tower. It has the same prices (600, 550, 380, 300)
        /// and unlock waves (8, 7, 6, 5), but charges mResources2, shows messages above mPlayer2
        /// and gives the tower to mPlayer2.
        /// </summary>
        public void BuildTier2TowerForPlayer2(int SelectedIndex, float Angle)
        {
            // Gated on mActiveBuildSlot2, so player 1's slot choice has no bearing on this
            // handler.
            if (!mPopUpTip.Visible && !mUnlockRestartPopUp.Visible && GameGlobals.Globals.mActiveBuildSlot2 != -1)
            {
                TowerBase towerToBuild = null;
                float fResourceCost = 0;

                // Index 0 has no action on this menu and returns with no feedback.
                if (SelectedIndex == 0)
                {
                    return;
                }
                if (SelectedIndex == 1)
                {//Plague Tower
                    // No trial-mode bypass applies at this tier. Opening this menu from
                    // BuildTier1TowerForPlayer2 already required a non-trial game at wave 5 or
                    // later.
                    if (GameGlobals.Globals.mResources2 >= 600 && EnemyManager.WaveNumber >= 8)
                    {
                        towerToBuild = new PlagueTower();
                        fResourceCost = 600f;
                    }
                    else if (EnemyManager.WaveNumber < 8)
                    {
                        mPlayer2FeedbackText = "Technology Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources2 < 600)
                    {
                        mPlayer2FeedbackText = "Not Enough Resources";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 2)
                {//EMP Tower
                    // EMP Tower costs 550 from wave 7, paid from player 2's pool.
                    if (GameGlobals.Globals.mResources2 >= 550 && EnemyManager.WaveNumber >= 7)
                    {
                        towerToBuild = new EMPTower();
                        fResourceCost = 550f;
                    }
                    else if (EnemyManager.WaveNumber < 7)
                    {
                        mPlayer2FeedbackText = "Technology Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources2 < 550)
                    {
                        mPlayer2FeedbackText = "Not Enough Resources";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 3)
                {//Homing Rocket Pod
                    // Homing Rocket Pod costs 380 from wave 6.
                    if (GameGlobals.Globals.mResources2 >= 380 && EnemyManager.WaveNumber >= 6)
                    {
                        towerToBuild = new HomingTower();
                        fResourceCost = 380f;
                    }
                    else if (EnemyManager.WaveNumber < 6)
                    {
                        mPlayer2FeedbackText = "Technology Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources2 < 380)
                    {
                        mPlayer2FeedbackText = "Not Enough Resources";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }
                if (SelectedIndex == 4)
                {//Spread Beam
                    // Spread Beam costs 300 from wave 5. It is the only tier 2 item usable as soon
                    // as this menu first becomes reachable from the tier 1 menu.
                    if (GameGlobals.Globals.mResources2 >= 300 && EnemyManager.WaveNumber >= 5)
                    {
                        towerToBuild = new SpreadTower();
                        fResourceCost = 300f;
                    }
                    else if (EnemyManager.WaveNumber < 5)
                    {
                        mPlayer2FeedbackText = "Technology Locked";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                    else if (GameGlobals.Globals.mResources2 < 300)
                    {
                        mPlayer2FeedbackText = "Not Enough Resources";
                        mPlayer2FeedBackTextAlpha = 1;
                        mPlayer2FeedBackTextColor = Color.Red;
                        mPlayer2FeedBackTextLocation = GameGlobals.Globals.mPlayer2.ScreenLocation - new Vector2(0, 180);
                        mPlayer2FeedBackTextTimeDisplayed = 0;
                        GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Misc.Buzz);
                        return;
                    }
                }

                // An index above 4 reaches here with towerToBuild still null, so no tower is
                // placed and nothing is charged.
                if (towerToBuild != null)
                {
                    if (GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2] != null)
                    {
                        towerToBuild.Rank = GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].Rank;
                        GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2] = null;
                    }
                    // Charged to player 2's own pool, so player 1's mResources is untouched.
                    GameGlobals.Globals.mResources2 -= fResourceCost;
                    GameGlobals.Sounds.PlayCue(GameGlobals.Sounds.Tower.TowerBuild);
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2] = towerToBuild;
                    // As in the other two handlers, LoadContent runs on the stored tower before
                    // its position and owner are set.
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].LoadContent();
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].mPosition =
                        GameGlobals.Globals.mBuildSlots[GameGlobals.Globals.mActiveBuildSlot2].mPosition;
                    GameGlobals.Globals.mTowers[GameGlobals.Globals.mActiveBuildSlot2].mOwningObject = GameGlobals.Globals.mPlayer2;
                    // Closes player 2's tier 2 menu. When this menu was opened through index 0 of
                    // the tier 1 menu, that tier 1 menu was already closed.
                    mTier2RadialMenu2.Close();
                }
            }
        }
        #endregion
    }
}
