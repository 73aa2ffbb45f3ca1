/*
 * Tests gameplay from New Game onward by setting pad and keyboard states between driver ticks and
 * checking the static game state (Globals, EnemyManager, ProjectileManager) and the strings the
 * test SpriteBatch records as drawn. The helpers build on each other: NewGame reaches the game
 * screen and optionally skips the tips, MoveTo and Steer drive a player's left stick each tick,
 * and Build and Pick work the radial build menu. Each test starts its own GameDriver, trial by
 * default or full with trial: false, and by the comments' 5 s for 300 ticks, 60 ticks make one
 * second of game time.
 */
using System;
using System.Linq;
using System.Reflection;
using GameGlobals;
using LorlaRix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SwarmClasses;
using Xunit;
using static Tests.GameDriver;

namespace Tests
{
    /// <summary>In-game jobs: New Game from the menu, then pad and keyboard states between ticks.</summary>
    public class GamePlayTests
    {
        /// <summary>
        /// Stick directions for the radial menus; up is positive Y, and the diagonals use 0.7 on
        /// both axes, close to unit length.
        /// </summary>
        private const PlayerIndex One = PlayerIndex.One, Two = PlayerIndex.Two;
        private static readonly Vector2 Left = new Vector2(-1f, 0f), Right = new Vector2(1f, 0f), Up = new Vector2(0f, 1f);
        private static readonly Vector2 UpLeft = new Vector2(-0.7f, 0.7f), UpRight = new Vector2(0.7f, 0.7f);

        /// <summary>
        /// True when the recorded drawn strings contain exactly this text.
        /// </summary>
        private static bool Drawn(string text) { return SpriteBatch.DrawnStrings.Contains(text); }

        private static bool Is(GameState state) { return Globals.mCurrentGameState == state; }

        /// <summary>
        /// Sticks centred and triggers released, with only the given buttons held.
        /// </summary>
        private static GamePadState Btn(params Buttons[] buttons) { return Pad(Vector2.Zero, buttons); }

        /// <summary>Joins on the Join frame and picks New Game; then skips the first tip with B (Skip All).</summary>
        private static Swarm.MainGameScreen NewGame(GameDriver d, bool skipTips = true)
        {
            d.ToMainFrame();
            d.Press(Buttons.A);
            // The screen switch is waited for with a bound of 100.
            d.Until(() => d.Game.mCurrentScreen == d.Game.mMainGameScreen, 100);
            if (skipTips)
                SkipTips(d);
            return d.Game.mMainGameScreen;
        }

        private static void SkipTips(GameDriver d)
        {
            // Every tip press in these tests comes 31 ticks after the tip appears.
            d.Until(() => Drawn("Endless Swarm"), 600);
            d.Tick(31);
            d.Press(Buttons.B);
            // After B (Skip All) the intro tip is gone straight away.
            Assert.False(Drawn("Endless Swarm"));
        }

        private static Swarm.MainMenu ToMenuWithResume(GameDriver d)
        {
            Swarm.MainMenu menu = d.Game.mMainMenuScreen;
            // Resume Game being visible shows the menu was opened from a game still in progress.
            d.Until(() => d.Game.mCurrentScreen == menu && menu.ScreenState == ScreenState.Opened && menu.mBtnResumeGame.IsVisible, 600);
            return menu;
        }

        /// <summary>Steers with the left stick toward X (stays when null) until done.</summary>
        private static void Steer(GameDriver d, Player p, PlayerIndex pad, Func<float?> x, Func<bool> done, float trigger = 0f)
        {
            // Each tick sets the stick from the gap to the target: within 1 unit it is centred,
            // otherwise gap / 10 clamped to -1..1, so a gap of 5 gives 0.5 and a gap of -30 gives
            // -1; a null target gives a gap of 0, and trigger is held as the right trigger all
            // along.
            d.Until(() =>
            {
                float dx = (x() ?? p.mPosition.X) - p.mPosition.X;
                GamePad.SetState(pad, new GamePadState(new Vector2(Math.Abs(dx) < 1f ? 0f : MathHelper.Clamp(dx / 10f, -1f, 1f), 0f), Vector2.Zero, 0f, trigger));
                return done();
            }, 3000);
            // The pad is released and left alone for 10 ticks before the caller continues.
            GamePad.SetState(pad, Btn());
            d.Tick(10);
        }

        private static void MoveTo(GameDriver d, Player p, PlayerIndex pad, int slot)
        {
            // The slot's X is read once; slots don't move.
            float x = Globals.mBuildSlots[slot].mPosition.X;
            Steer(d, p, pad, () => x, () => Math.Abs(x - p.mPosition.X) < 1f);
        }

        private static float? Ship()
        {
            // X of the first living ship, or null when none is alive, which Steer treats as
            // staying put.
            EnemyShip ship = EnemyManager.mEnemyShips.FirstOrDefault(s => s.bIsAlive);
            return ship == null ? (float?)null : ship.mPosition.X;
        }

        /// <summary>A opens the radial menu, the stick picks an item, A builds it.</summary>
        private static void Build(GameDriver d, PlayerIndex pad, Vector2 stick)
        {
            // A opens the menu, 12 ticks let it open, then Pick chooses.
            d.Hold(pad, Btn(Buttons.A));
            d.Tick(12);
            Pick(d, pad, stick);
        }

        private static void Pick(GameDriver d, PlayerIndex pad, Vector2 stick)
        {
            // The stick is held on the item, then A is held for one tick with the stick centred to
            // build it.
            d.Hold(pad, Pad(stick));
            d.Hold(pad, Btn(Buttons.A), 1);
            d.Tick(12);
        }

        [Fact]
        public void NewGameIntroCountdownWavesAndGeneratedWaves()
        {
            // Full game, with the tips not skipped so the intro and its countdown run as a new
            // player sees them.
            using (GameDriver d = new GameDriver(trial: false))
            {
                NewGame(d, false);
                d.Until(() => EnemyManager.WaveNumber == 1, 60);
                // As after wave 10, no scripted wave is left: the game has to generate the next.
                EnemyManager.mFutureWaves.Clear();
                d.Until(() => Is(GameStateOld.InBetweenWaves), 600);
                // Every factory, build slot and the player start alive, and the only preset towers
                // are DualMGs on slots 3 and 4.
                Assert.True(Globals.mFactories.All(f => f.bIsAlive) && Globals.mBuildSlots.All(s => s.bIsAlive) && Globals.mPlayer.bIsAlive);
                Assert.Equal(new[] { 3, 4 }, Enumerable.Range(0, 8).Where(i => Globals.mTowers[i] != null));
                Assert.True(Globals.mTowers[3] is DualMG && Globals.mTowers[4] is DualMG);
                SkipTips(d);
                d.Until(() => Is(GameStateOld.PlayingMainGame), 700);
                // The full game waits 10 s between waves; the trial test below checks 5 s.
                Assert.InRange(EnemyManager.TimeSinceWaveChange, 10f, 10.02f);

                // Ships spawn, fly their paths and fire; the wave ends and the next one begins.
                d.Until(() => EnemyManager.mEnemyShips.Count > 0, 120);
                EnemyShip ship = EnemyManager.mEnemyShips[0];
                Vector3 spawned = ship.mPosition;
                // One second of flight must move a fresh ship more than 5 units.
                d.Tick(60);
                Assert.True(Vector3.Distance(spawned, ship.mPosition) > 5f);
                d.Until(() => ProjectileManager.mActiveEnemyProjectiles.Count > 0, 600);
                // Wave 2 only arrives if the game generated it, since the scripted waves were
                // cleared.
                d.Until(() => EnemyManager.WaveNumber == 2, 3000);
                Assert.True(Is(GameStateOld.InBetweenWaves) && Globals.mScore > 0 && EnemyManager.ShipsTotalThisWave > 0);
                d.Until(() => Is(GameStateOld.PlayingMainGame), 700);
                d.Until(() => EnemyManager.mEnemyShips.Count > 0, 300);
            }
        }

        [Fact]
        public void PlayerMovesFiresKillsShieldsUsesSpecialsRepairsAndLeeches()
        {
            // Trial game; the player's slot 4 has the preset tower above it.
            using (GameDriver d = new GameDriver())
            {
                NewGame(d);
                Player p = Globals.mPlayer;
                // Between waves (no kills): Y repairs the damaged tower below for resources; X leeches.
                MoveTo(d, p, One, 4);
                TowerBase tower = Globals.mTowers[4];
                // Halving the tower's health gives Y something to repair.
                tower.Health = tower.mMaxHealth / 2f;
                float health = tower.Health, resources = Globals.mResources;
                GamePad.SetState(One, Btn(Buttons.Y));
                d.Tick(30);
                Assert.True(p.bRepairing);
                // 30 ticks of repair add between 7 and 8 health.
                Assert.InRange(tower.Health - health, 7f, 8f);
                float repairDelta = Globals.mResources - resources;
                resources = Globals.mResources;
                GamePad.SetState(One, Btn(Buttons.X));
                d.Tick(30);
                Assert.True(p.bLeeching);
                // Subtracting the repair window's change cancels the income both 30-tick windows
                // share, so 3.4 to 3.6 is what leeching gains over what repairing cost.
                Assert.InRange(Globals.mResources - resources - repairDelta, 3.4f, 3.6f);

                // LT opens the shield for 25 energy and drains 50 a second while held.
                p.mEnergy = 1000f;
                GamePad.SetState(One, new GamePadState(Vector2.Zero, Vector2.Zero, 1f, 0f));
                d.Tick(30);
                Assert.True(p.bIsShieldActive && !p.bIsDamageable);
                // Half a second of shield from 1000 energy: 1000 - 25 - 50 × 0.5 = 950, within 948
                // to 952.
                Assert.InRange(p.mEnergy, 948f, 952f);
                GamePad.SetState(One, Btn());
                d.Tick(2);
                Assert.False(p.bIsShieldActive);

                // The left stick and A/D move; B and Space fire.
                float x = p.mPosition.X;
                d.Hold(One, Pad(Right), 20);
                Assert.True(p.mPosition.X > x + 5f);
                x = p.mPosition.X;
                // Keyboard A moves left like the stick; the state is reset so later ticks see no
                // key.
                Keyboard.SetState(new KeyboardState(Keys.A));
                d.Tick(20);
                Keyboard.SetState(new KeyboardState());
                Assert.True(p.mPosition.X < x - 5f);
                int shots = ProjectileManager.mActivePlayerProjectiles.Count;
                d.Hold(One, Btn(Buttons.B), 2);
                Assert.True(ProjectileManager.mActivePlayerProjectiles.Count > shots);
                // A pause between the pad shot and the keyboard shot before counting again.
                d.Tick(15);
                shots = ProjectileManager.mActivePlayerProjectiles.Count;
                d.Keys(Keys.Space);
                Assert.True(ProjectileManager.mActivePlayerProjectiles.Count > shots);

                // Under a ship with RT held until the player's own shots kill one.
                EnemyShip killed = null;
                float score = 0;
                Steer(d, p, One, Ship, () =>
                {
                    killed = EnemyManager.mEnemyShips.FirstOrDefault(s => !s.bIsAlive && s.mLastDamagingObject == p);
                    if (killed == null)
                    {
                        score = Globals.mScore;
                        resources = Globals.mResources;
                    }
                    return killed != null;
                }, 1f);
                Assert.True(Globals.mScore >= score + killed.mScoreValue && Globals.mResources > resources);

                // RB uses the chosen special at 500 energy (Nuke first); LB cycles to Shield, then Repair.
                p.mEnergy = 1000f;
                d.Until(() => EnemyManager.mEnemyShips.Count(s => s.bIsAlive) > 1, 900);
                // Snapshot of the ships before the Nuke; every one of them must be dead after one
                // tick.
                EnemyShip[] alive = EnemyManager.mEnemyShips.ToArray();
                GamePad.SetState(One, Btn(Buttons.RightShoulder));
                d.Tick();
                Assert.All(alive, s => Assert.False(s.bIsAlive));
                // The Nuke costs 500 of the 1000 energy, plus what is regained within the range up
                // to 550.
                Assert.InRange(p.mEnergy, 500f, 550f);
                // One tick with nothing held so the next shoulder press is read as a new press.
                d.Hold(One, Btn(), 1);
                d.Press(Buttons.LeftShoulder);
                Assert.Equal(PlayerSpecial.ShieldAll, p.mSelectedSpecial);
                d.Press(Buttons.RightShoulder);
                Assert.True(Globals.mSpecialShieldObject.bIsCollideable);
                d.Press(Buttons.LeftShoulder);
                Assert.Equal(PlayerSpecial.RegenAllTowers, p.mSelectedSpecial);
                // Exactly the Repair special's 500, leaving under 50 once it is used.
                p.mEnergy = 500f;
                d.Press(Buttons.RightShoulder);
                Assert.True(Globals.mTowers[3].mRegenPool > 0f && p.mEnergy < 50f);
            }
        }

        [Fact]
        public void FactoriesEarnEnemiesDamageAndTheDeadPlayerRespawns()
        {
            using (GameDriver d = new GameDriver())
            {
                NewGame(d);
                float resources = Globals.mResources;
                d.Tick(60);
                // One second of factory income is close to 2 resources.
                Assert.InRange(Globals.mResources - resources, 1.95f, 2.05f);

                // Enemy fire hurts factories, towers and the player under the ships.
                Func<Damageable, bool> hit = o => o != null && o.mLastDamagingObject is EnemyShip;
                // Waits up to 6000 ticks for enemy fire to have hit at least one factory and one
                // tower.
                d.Until(() => Globals.mFactories.Any(hit) && Globals.mTowers.Any(hit), 6000);
                Player p = Globals.mPlayer;
                // Stands under a ship until the player is hit too.
                Steer(d, p, One, Ship, () => p.mLastDamagingObject is EnemyShip);
                // After a fatal hit the player is rebuilt at a factory 5 s later.
                p.TakeDamage(p.Health, p.mLastDamagingObject);
                // Still dead after 290 ticks and alive 12 ticks later, so the respawn falls near
                // the 300 ticks of 5 s.
                d.Tick(290);
                Assert.False(p.bIsAlive);
                d.Tick(12);
                Assert.True(p.bIsAlive);
                Assert.Contains(Globals.mFactories, f => Math.Abs(f.mPosition.X - p.mPosition.X) < 2f);
            }
        }

        [Fact]
        public void PauseFreezesResumesAndGoesToTheMenuAndBack()
        {
            using (GameDriver d = new GameDriver())
            {
                Swarm.MainGameScreen game = NewGame(d);
                d.Until(() => EnemyManager.mEnemyShips.Count > 0, 600);
                EnemyShip ship = EnemyManager.mEnemyShips[0];
                d.Press(Buttons.Start);
                Vector3 at = ship.mPosition;
                d.Tick(30);
                Assert.True(Globals.bIsPaused && Drawn("Game Paused"));
                // A paused ship has not moved after 30 ticks.
                Assert.Equal(at, ship.mPosition);
                d.Press(Buttons.Start);
                Assert.False(Globals.bIsPaused);
                d.Tick(10);
                Assert.NotEqual(at, ship.mPosition);

                d.Press(Buttons.Start);
                d.Tick(10);
                d.Press(Buttons.Back);
                // Back from the pause frame opens the menu with Resume Game focused.
                Assert.True(ToMenuWithResume(d).mBtnResumeGame.IsFocused);
                d.Press(Buttons.A);
                d.Until(() => d.Game.mCurrentScreen == game && game.ScreenState == ScreenState.Opened, 120);
                // Resuming keeps the same ship object, so the game state was kept rather than
                // rebuilt.
                Assert.Same(ship, EnemyManager.mEnemyShips[0]);
                at = ship.mPosition;
                d.Tick(10);
                Assert.NotEqual(at, ship.mPosition);
            }
        }

        [Fact]
        public void StartOnPadTwoJoinsASecondPlayerWithOwnResourcesAndMenus()
        {
            using (GameDriver d = new GameDriver(trial: false))
            {
                NewGame(d);
                // Holding Start on pad two joins player two without pausing the game.
                d.Hold(Two, Btn(Buttons.Start));
                Player p2 = Globals.mPlayer2;
                Assert.Equal(Two, p2.mPlayerIndex);
                Assert.True(p2.bIsAlive && !Globals.bIsPaused);
                // Player two has a separate resource pool starting at 200.
                Assert.Equal(200f, Globals.mResources2, 0);

                MoveTo(d, p2, Two, 6);
                float resources1 = Globals.mResources;
                Build(d, Two, Left);
                Assert.IsType<DualMG>(Globals.mTowers[6]);
                Assert.Same(p2, Globals.mTowers[6].mOwningObject);
                // Player two's 100 for the Machine Gun comes from its own pool (up to 2 of
                // income), while player one's pool only gains income.
                Assert.InRange(Globals.mResources2, 100f, 102f);
                Assert.InRange(Globals.mResources - resources1, 0f, 2f);
            }
        }

        [Fact]
        public void TipsShowInOrderFreezeTheGameAndAContinuesBSkipsAll()
        {
            using (GameDriver d = new GameDriver())
            {
                NewGame(d, false);
                foreach (string title in new[] { "Endless Swarm", "Constructor", "Towers" })
                {
                    d.Until(() => Drawn(title), 600);
                    float time = EnemyManager.TimeSinceWaveChange;
                    d.Tick(31);
                    // The wave clock does not advance while a tip is shown, so the game is frozen.
                    Assert.Equal(time, EnemyManager.TimeSinceWaveChange);
                    // A moves on to the next tip; B on the last one is Skip All.
                    d.Press(title == "Towers" ? Buttons.B : Buttons.A);
                }
                Assert.False(Drawn("Towers"));
                // Opening the build menu would show its tip at once; Skip All dropped it.
                d.Press(Buttons.A);
                d.Hold(One, Pad(Left), 30);
                Assert.True(Drawn("Machine Gun") && !Drawn("Building Towers"));
            }
        }

        [Fact]
        public void FullGameTowerTipsFollowTheTowerBuilt()
        {
            using (GameDriver d = new GameDriver(trial: false))
            {
                Swarm.MainGameScreen game = NewGame(d, false);
                // A Plague Tower is built as the tier-2 menu does from wave 8; its own tip shows.
                typeof(EnemyManager).GetField("mWaveNumber", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 8);
                Globals.mResources = 600f;
                Globals.mActiveBuildSlot = 5;
                // With slot 5 active and 600 resources, item 1 of the tier-2 menu builds a Plague
                // Tower.
                game.BuildTier2Tower(1, 0f);
                Assert.IsType<PlagueTower>(Globals.mTowers[5]);
                d.Until(() =>
                {
                    if (Drawn("Plague Tower"))
                        return true;
                    // Tips still queued are passed with A (after the usual 31 ticks) until the
                    // Plague Tower tip appears.
                    if (SpriteBatch.DrawnStrings.Exists(s => s.Contains("Skip All")))
                    {
                        d.Tick(31);
                        d.Press(Buttons.A);
                    }
                    return false;
                }, 3000);
            }
        }

        [Fact]
        public void DisconnectingPadOneShowsThePromptAndPausesUntilA()
        {
            using (GameDriver d = new GameDriver())
            {
                NewGame(d);
                d.Until(() => EnemyManager.mEnemyShips.Count > 0, 600);
                EnemyShip ship = EnemyManager.mEnemyShips[0];
                // A default GamePadState reads as a disconnected pad one.
                GamePad.SetState(One, new GamePadState());
                d.Tick(40);
                Assert.True(Drawn("Controller Disconnect") && Globals.bIsPaused);
                Vector3 at = ship.mPosition;
                d.Tick(10);
                // The disconnect prompt pauses play: the ship stays still.
                Assert.Equal(at, ship.mPosition);
                // A dismisses the prompt and the game runs again.
                d.Press(Buttons.A);
                Assert.False(Globals.bIsPaused || Drawn("Controller Disconnect"));
                d.Tick(10);
                Assert.NotEqual(at, ship.mPosition);
            }
        }

        [Fact]
        public void BuildingFromTheRadialMenusTier2AndAiming()
        {
            using (GameDriver d = new GameDriver(trial: false))
            {
                NewGame(d);
                Player p = Globals.mPlayer;
                // A over an empty slot opens the tier-1 menu; the stick picks an item, A builds it.
                MoveTo(d, p, One, 5);
                d.Press(Buttons.A);
                d.Tick(12);
                d.Hold(One, Pad(Left));
                Assert.True(Drawn("Machine Gun") && Drawn("Cost $100"));
                float resources = Globals.mResources;
                d.Hold(One, Btn(Buttons.A), 1);
                TowerBase built = Globals.mTowers[5];
                Assert.IsType<DualMG>(built);
                // Range up to 100 allows for income earned in the ticks between.
                Assert.InRange(resources - Globals.mResources, 99.8f, 100f);
                MoveTo(d, p, One, 2);
                Build(d, One, Left);
                TowerBase tower = Globals.mTowers[2];
                Assert.IsType<DualMG>(tower);

                // Not affordable: "Not Enough Resources" shows and nothing changes.
                resources = Globals.mResources;
                // Two Machine Guns left less than one more costs, so the next build must fail.
                Assert.True(resources < 100f);
                Build(d, One, Left);
                Assert.True(Drawn("Not Enough Resources"));
                // The tower on slot 2 is the same object, and the pool only gained income.
                Assert.Same(tower, Globals.mTowers[2]);
                Assert.InRange(Globals.mResources - resources, 0f, 2f);
                d.Press(Buttons.B);

                // The right stick and the D-pad aim the tower the player stands on.
                d.Hold(One, new GamePadState(Vector2.Zero, Right, 0f, 0f), 2);
                Assert.Equal(-0.87266f, tower.Angle, 3);
                // 30 ticks of DPadLeft turn the tower by about 0.5.
                d.Hold(One, Btn(Buttons.DPadLeft), 30);
                Assert.Equal(-0.87266f + 0.5f, tower.Angle, 1);

                // The new tower fires once ships come.
                d.Until(() => ProjectileManager.mActivePlayerProjectiles.Any(s => s.mOwningObject == built), 1800);
                d.Until(() => EnemyManager.WaveNumber == 5 && p.bIsAlive, 12000);

                // From wave 5 the Tier 2 item opens the tier-2 menu (Spread, Homing, EMP, Plague).
                MoveTo(d, p, One, 5);
                // Right is the Tier 2 item; Left in its menu is Spread at $300.
                Build(d, One, Right);
                d.Hold(One, Pad(Left));
                Assert.True(Drawn("Spread") && Drawn("Cost $300"));
                Pick(d, One, UpLeft);
                // UpLeft in the tier-2 menu is still locked at this wave.
                Assert.True(Drawn("Technology Locked"));
                resources = Globals.mResources;
                Pick(d, One, Left);
                Assert.IsType<SpreadTower>(Globals.mTowers[5]);
                // 300 less up to 3 of income.
                Assert.InRange(resources - Globals.mResources, 297f, 300f);
            }
        }

        [Fact]
        public void TrialStartsWith500BuildsTier1FreelyRanksHasNoTier2AndExpiresAtWave6()
        {
            using (GameDriver d = new GameDriver())
            {
                Swarm.MainGameScreen game = NewGame(d);
                Player p = Globals.mPlayer;
                // The trial starts with 500 resources, up to 3 more from income.
                Assert.InRange(Globals.mResources, 500f, 503f);
                // Flak and Laser in wave 1, then Missile once affordable; 5 s between waves.
                Build(d, One, UpRight);
                Assert.IsType<FlakTower>(Globals.mTowers[3]);
                MoveTo(d, p, One, 5);
                Build(d, One, Up);
                Assert.IsType<LaserTower>(Globals.mTowers[5]);
                d.Until(() => Is(GameStateOld.PlayingMainGame), 400);
                Assert.InRange(EnemyManager.TimeSinceWaveChange, 5f, 5.02f);
                // Waits while still in wave 1 until 140 resources buy the Missile tower.
                d.Until(() => Globals.mResources >= 140f && p.bIsAlive, 3000);
                Assert.Equal(1, EnemyManager.WaveNumber);
                MoveTo(d, p, One, 2);
                Build(d, One, UpLeft);
                Assert.IsType<MissileTowerA>(Globals.mTowers[2]);

                // Waves go by; kills raise the towers' ranks (10 kills: Lieutenant).
                bool ranked = false;
                d.Until(() =>
                {
                    // The flag is kept across ticks, so a tower that reached 10 kills and a rank
                    // needing 10 counts even if it is destroyed later.
                    ranked |= Globals.mTowers.Any(t => t != null && t.mNumKills >= 10 && t.Rank.RequiredKills >= 10);
                    return EnemyManager.WaveNumber == 5 && p.bIsAlive;
                }, 12000);
                Assert.True(ranked);
                MoveTo(d, p, One, 2);
                Build(d, One, Right);
                // In the trial the Tier 2 item is locked, even at wave 5.
                Assert.True(Drawn("Tier 2 Locked"));
                d.Press(Buttons.B);

                // Wave 6: Trial Expired. B goes to the menu; Resume Game brings the prompt back; A restarts.
                d.Until(() => Drawn("Trial Expired"), 6000);
                Assert.Equal(6, EnemyManager.WaveNumber);
                d.Tick(31);
                d.Press(Buttons.B);
                ToMenuWithResume(d);
                d.Press(Buttons.A);
                // Resuming brings the prompt back on the same game screen.
                d.Until(() => Drawn("Trial Expired"), 120);
                Assert.Same(game, d.Game.mCurrentScreen);
                d.Tick(31);
                // A restarts: wave 1 or earlier, no towers and 500 resources again.
                d.Press(Buttons.A);
                Assert.True(!Drawn("Trial Expired") && EnemyManager.WaveNumber <= 1 && Globals.mTowers.All(t => t == null));
                Assert.Equal(500f, Globals.mResources, 0);
            }
        }
    }
}
