/*
 * Queues pop-up tips in per-type lists and shows at most one of them per Update call through a
 * single shared PopUpTip, pointing it at a game object or a world position. Callers file entries
 * with AddEntry. Update then scans the lists in a fixed priority order: tutorial, tower upgrades,
 * tower, player dead, one factory dead, both factories dead. For each eligible entry it counts the
 * delay down, and it shows and removes the entry once that delay has reached zero. While the tip
 * is visible nothing is counted down or shown, so a new tip waits until the previous one is gone.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix;
using LorlaRix.GUI;
using GameGlobals;
using SwarmClasses;

namespace Swarm
{
    /// <summary>
    /// The manager's names for its lists. Entries carry a PopUpType, so each value is the
    /// PopUpType that files an entry into that list.
    /// </summary>
    public enum PopUpTipType
    {
        Tutorial = (int)PopUpType.Main,
        TowerDestroyed = (int)PopUpType.Tower,
        FactoryVulnerableBig = (int)PopUpType.FirstFactoryDead,
        FactoryDormant = (int)PopUpType.SecondFactoryDead,
        PlayerDead = (int)PopUpType.PlayerDead,
        TutorialTowerUpgrades = (int)PopUpType.BuildMenu
    }

    public class PopUpTipManager
    {
        /// <summary>
        /// Holds one list per PopUpType, indexed by the entry's type cast to int. The lists are
        /// only allocated in the constructor, so it must run before AddEntry or Update touch them.
        /// </summary>
        private List<PopUpTipEntry>[] m_aoPopUpEntries = new List<PopUpTipEntry>[(int)PopUpType.NumTypes];
        PopUpTip m_oPopUpTip;
        MainGameScreen m_oScreen;

        // *** Initialise ***
        public PopUpTipManager(PopUpTip oPopUpTip, MainGameScreen oScreen)
        {
            this.m_oPopUpTip = oPopUpTip;
            // The tip gets a reference back to this manager, so the tip and the manager point at
            // each other.
            this.m_oPopUpTip.mParentManager = this;
            this.m_oScreen = oScreen;

            for (int i = 0; i < (int)PopUpType.NumTypes; i++)
            {
                m_aoPopUpEntries[i] = new List<PopUpTipEntry>();
            }
        }

        /// <summary>
        /// An entry whose m_eType is NumTypes or beyond falls outside the array and throws. Entries
        /// keep the order they were added in, which matters because several lists only ever look at
        /// their first entry.
        /// </summary>
        public void AddEntry(PopUpTipEntry oEntry)
        {
            this.m_aoPopUpEntries[(int)oEntry.m_eType].Add(oEntry);
        }
        /// <summary>
        /// Empties the lists but keeps them allocated, so AddEntry keeps working afterwards.
        /// </summary>
        public void ClearAllEntries()
        {
            for (int i = 0; i < (int)PopUpType.NumTypes; i++)
            {
                m_aoPopUpEntries[i].Clear();
            }
        }

        /// <summary>
        /// Each branch below uses the same countdown. While its condition holds, a delay above zero
        /// is reduced by the frame's elapsed seconds. Only a later call that finds the delay at or
        /// below zero removes the entry, shows it and ends the call. For example, a delay of 1.0
        /// with 0.25-second frames goes 0.75, 0.5, 0.25, 0 and is shown on the fifth call.
        /// Countdowns in different lists can run in the same call, since only a show returns early.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            //Don't show more than one pop up tip at a time!
            if (m_oPopUpTip.Visible)
                return;

            List<PopUpTipEntry> oTutorialList = m_aoPopUpEntries[(int)PopUpTipType.Tutorial];

            // Only the head of the tutorial list is considered, so later tutorial entries wait
            // behind it even if their own conditions already hold. If the head is not ready, the
            // call falls through to the other lists.
            if (oTutorialList.Count > 0)
            {
                PopUpTipEntry oEntry = oTutorialList[0];
                // The head stays blocked until EnemyManager.WaveNumber reaches its wave
                // requirement, and its delay does not count down before then.
                if (oEntry.m_nWaveRequirement <= EnemyManager.WaveNumber)
                {
                    // A focused game object must still be alive, and the tip is then drawn around
                    // that object.
                    if (oEntry.m_oFocusedObject != null && oEntry.m_oFocusedObject is GameObject && (oEntry.m_oFocusedObject as GameObject).bIsAlive)
                    {
                        if (oEntry.m_fDelay <= 0)
                        {
                            oTutorialList.RemoveAt(0);
                            m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, oEntry.m_oFocusedObject as GameObject, oEntry.m_fRadiusScaling);
                            return;
                        }
                        else
                        {
                            oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                    }
                    else if (oEntry.m_oFocusedObject != null && oEntry.m_oFocusedObject is Control)
                    {
                        if (oEntry.m_fDelay <= 0)
                        {
                            oTutorialList.RemoveAt(0);
                            // A Control's FinalCenter is treated as a screen position. The camera
                            // turns it into a world location, which is reduced to two dimensions
                            // for the tip.
                            m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation((oEntry.m_oFocusedObject as Control).FinalCenter , true)), oEntry.m_fRadiusScaling);
                            return;
                        }
                        else
                        {
                            oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                    }
                    else if (oEntry.m_oFocusedObject != null && oEntry.m_oFocusedObject is RadialMenu)
                    {
                        RadialMenu oRadialMenu = oEntry.m_oFocusedObject as RadialMenu;

                        // The delay only runs down while the menu is open, so closing the menu
                        // pauses it. The tip is anchored to the object the menu belongs to.
                        if (oRadialMenu.IsOpened)
                        {
                            if (oEntry.m_fDelay <= 0)
                            {
                                oTutorialList.RemoveAt(0);
                                m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, oRadialMenu.ParentObject, oEntry.m_fRadiusScaling);
                                return;
                            }
                            else
                            {
                                oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                            }
                        }
                    }
                    else if (oEntry.m_oFocusedLocation != null)
                    {
                        // A focused location is used only when no earlier branch matched. Like a
                        // Control's centre, it is converted from screen to world coordinates.
                        if (oEntry.m_fDelay <= 0)
                        {
                            oTutorialList.RemoveAt(0);
                            m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(oEntry.m_oFocusedLocation.Value, true)), oEntry.m_fRadiusScaling);
                            return;
                        }
                        else
                        {
                            oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                    }
                }
            }

            // As with the tutorial list, only the first tower-upgrade entry is looked at. It has
            // no wave requirement and only counts down while its radial menu is open.
            List<PopUpTipEntry> oTowerUpgradeList = m_aoPopUpEntries[(int)PopUpTipType.TutorialTowerUpgrades];

            if (oTowerUpgradeList.Count > 0)
            {
                PopUpTipEntry oEntry = oTowerUpgradeList[0];
                if (oEntry.m_oFocusedObject != null && oEntry.m_oFocusedObject is RadialMenu)
                {
                    RadialMenu oRadialMenu = oEntry.m_oFocusedObject as RadialMenu;

                    if (oRadialMenu.IsOpened)
                    {
                        if (oEntry.m_fDelay <= 0)
                        {
                            oTowerUpgradeList.RemoveAt(0);
                            m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, oRadialMenu.ParentObject, oEntry.m_fRadiusScaling);
                            return;
                        }
                        else
                        {
                            oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                    }
                }
            }


            // Each entry in this list names a type in m_oFocusedType and waits for a tower of that
            // type to be present.
            List<PopUpTipEntry> oTowerDestroyedList = m_aoPopUpEntries[(int)PopUpTipType.TowerDestroyed];
            for (int i = 0; i < oTowerDestroyedList.Count; i++)
            {
                PopUpTipEntry oEntry = oTowerDestroyedList[i];
                for (int j = 0; j < Globals.mTowers.Length; j++)
                {
                    // Only towers that are present, alive and fully opaque (mAlpha exactly 1)
                    // count.
                    if (Globals.mTowers[j] != null && Globals.mTowers[j].bIsAlive && Globals.mTowers[j].mAlpha == 1)
                    {
                        Type oTowerType = oTowerDestroyedList[i].m_oFocusedType;

                        // IsInstanceOfType also matches towers whose types derive from the entry's
                        // type.
                        if (oTowerType.IsInstanceOfType(Globals.mTowers[j]))
                        {
                            if (oEntry.m_fDelay <= 0)
                            {
                                // Removing at index i inside the loop does not disturb the
                                // iteration, because the method returns straight after.
                                oTowerDestroyedList.RemoveAt(i);
                                m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, Globals.mTowers[j], oEntry.m_fRadiusScaling);
                                return;
                            }
                            else
                            {
                                oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                            }
                            // Stops at the first matching tower, so the entry's delay drops once
                            // per call rather than once per matching tower. The tip points at that
                            // first match.
                            break;
                        }
                    }
                }
            }

            // Player and factory tips are only checked while the main game is being played.
            if (Globals.mCurrentGameState == GameStateOld.PlayingMainGame)
            {
                List<PopUpTipEntry> oPlayerDeadList = m_aoPopUpEntries[(int)PopUpTipType.PlayerDead];
                for (int i = 0; i < oPlayerDeadList.Count; i++)
                {
                    PopUpTipEntry oEntry = oPlayerDeadList[i];
                    // The condition does not depend on the entry, and the break ends the loop
                    // after its first pass. So while the player is dead, only the first entry in
                    // this list counts down or shows.
                    if (!Globals.mPlayer.bIsAlive)
                    {
                        if (oEntry.m_fDelay <= 0)
                        {
                            oPlayerDeadList.RemoveAt(i);
                            m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, Globals.mPlayer, oEntry.m_fRadiusScaling);
                            return;
                        }
                        else
                        {
                            oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                        break;
                    }
                }

                List<PopUpTipEntry> oFactoryVulnerableBigList = m_aoPopUpEntries[(int)PopUpTipType.FactoryVulnerableBig];
                for (int i = 0; i < oFactoryVulnerableBigList.Count; i++)
                {
                    PopUpTipEntry oEntry = oFactoryVulnerableBigList[i];
                    // Either factory being dead is enough here, and as with the player list only
                    // the first entry is handled per call. Indices 0 and 1 are read, so mFactories
                    // must hold at least two factories.
                    if (!Globals.mFactories[0].bIsAlive || !Globals.mFactories[1].bIsAlive )
                    {
                        if (oEntry.m_fDelay <= 0)
                        {
                            oFactoryVulnerableBigList.RemoveAt(i);
                            // Picks the factory with the larger mTimeSinceDeath and keeps factory
                            // 0 on a tie. With values of 5 and 2, factory 0 is chosen.
                            Factory oLongestDeadFactory = Globals.mFactories[0];
                            if (oLongestDeadFactory.mTimeSinceDeath < Globals.mFactories[1].mTimeSinceDeath)
                                oLongestDeadFactory= Globals.mFactories[1];
                            m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, oLongestDeadFactory, oEntry.m_fRadiusScaling);
                            return;
                        }
                        else
                        {
                            oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                        break;
                    }
                }

                List<PopUpTipEntry> oFactoriesDeadList = m_aoPopUpEntries[(int)PopUpTipType.FactoryDormant];
                for (int i = 0; i < oFactoriesDeadList.Count; i++)
                {
                    PopUpTipEntry oEntry = oFactoriesDeadList[i];
                    // Requires both factories to be dead. Only the first entry is handled per
                    // call, for the same reason as above.
                    if (!Globals.mFactories[0].bIsAlive && !Globals.mFactories[1].bIsAlive)
                    {
                        if (oEntry.m_fDelay <= 0)
                        {
                            oFactoriesDeadList.RemoveAt(i);
                            // Picks the smaller mTimeSinceDeath instead and again keeps factory 0
                            // on a tie. With values of 5 and 2, factory 1 is chosen.
                            Factory oMostRecentlyLostFactory = Globals.mFactories[0];
                            if (oMostRecentlyLostFactory.mTimeSinceDeath > Globals.mFactories[1].mTimeSinceDeath)
                                oMostRecentlyLostFactory = Globals.mFactories[1];
                            m_oPopUpTip.Show(oEntry.m_szTitle, oEntry.m_szText, oMostRecentlyLostFactory, oEntry.m_fRadiusScaling);
                            return;
                        }
                        else
                        {
                            oEntry.m_fDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }
                        break;
                    }
                }
            }
        }
    }
}
