/*
 * Checks gameplay rules in a running full, non-trial game: tower building and ranks, kill rewards,
 * the shield and specials, wave timing and paths, pooled projectiles, formations, config parsing,
 * the radial menu, high scores, and saving. StartGame brings each test into play. The test then
 * sets statics in Globals or the managers, adds Drones or projectiles, and ticks until a condition
 * holds. Pads gives each pad state three frames, so presses and releases both register. The
 * parsing and high score tests create no game.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GameGlobals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SwarmClasses;
using Xunit;

namespace Tests
{
    /// <summary>The rules of SwarmClasses, driven through a running game.</summary>
    public class SwarmClassesTests
    {
        /// <summary>Joins, picks New Game, and skips the tutorial tips with B.</summary>
        private static GameDriver StartGame()
        {
            // The full game is used so the main menu runs no trial checks.
            GameDriver driver = new GameDriver(trial: false);
            driver.ToMainFrame();
            // A chooses New Game, which has focus when the main menu appears.
            driver.Press(Buttons.A);
            driver.Until(() => SpriteBatch.DrawnStrings.Contains("Endless Swarm"));
            driver.Seconds(0.5f);
            driver.Press(Buttons.B);
            return driver;
        }

        /// <summary>Pad One takes each state in turn for three frames.</summary>
        private static void Pads(GameDriver driver, params GamePadState[] states)
        {
            foreach (GamePadState state in states)
            {
                // The state persists after the last three frames, so callers finish with
                // GameDriver.Pad() to release the pad.
                GamePad.SetState(PlayerIndex.One, state);
                driver.Tick(3);
            }
        }

        private static EnemyShip AddDrone(float x, float y)
        {
            // The ship spawns wherever its definition puts it, so the caller's position replaces
            // that spawn point.
            EnemyShip ship = EnemyManager.AddShip(@"Content\Enemies\Drone");
            ship.mPosition = new Vector3(x, y, 0);
            return ship;
        }

        [Fact]
        public void TowerIsBoughtFromTheBuildMenuAndKillsRaiseItsRankAndDamage()
        {
            using (GameDriver driver = StartGame())
            {
                int slot = Globals.mActiveBuildSlot;
                TowerBase oldTower = Globals.mTowers[slot];
                // A opens the build menu, and 30 ticks give it time to open before the stick picks
                // an item.
                driver.Press(Buttons.A);
                driver.Tick(30);
                float resources = Globals.mResources;
                // Left selects the item, left with A buys it, and the empty pad releases both.
                Pads(driver, GameDriver.Pad(new Vector2(-1, 0)), GameDriver.Pad(new Vector2(-1, 0), Buttons.A), GameDriver.Pad());

                TowerBase tower = Globals.mTowers[slot];
                // A newly bought tower is under construction: it is not built and cannot be
                // damaged until a second has passed.
                Assert.True(tower is DualMG && tower != oldTower && !tower.IsBuilt && !tower.bIsDamageable);
                // The purchase costs 100; the range allows up to one unit of resources earned over
                // the frames involved.
                Assert.InRange(Globals.mResources, resources - 100f, resources - 99f);
                driver.Seconds(1f);
                Assert.True(tower.IsBuilt && tower.bIsDamageable);
                Assert.Equal("Soldier", tower.Rank.RankName);

                float maxHealth = tower.mMaxHealth;
                // Ten Drones are placed above the tower at Y 30, and each is waited on, for up to
                // 600 ticks, until the tower kills it.
                for (int i = 0; i < 10; i++)
                {
                    EnemyShip ship = AddDrone(tower.mPosition.X, 30f);
                    driver.Until(() => !ship.bIsAlive, 600);
                }
                AddDrone(tower.mPosition.X, 30f);
                // At 10 kills the new rank's shots carry 1.5 × 1.25 = 1.875 damage.
                driver.Until(() => ProjectileManager.mActivePlayerProjectiles.Any(p => p.mOwningObject == tower && p.mDamage == 1.5f * 1.25f), 120);

                Assert.Equal(10, tower.mNumKills);
                Assert.Equal("Lieutenant", tower.Rank.RankName);
                // The rank-up also raises maximum health by 50.
                Assert.Equal(maxHealth + 50f, tower.mMaxHealth);
            }
        }

        [Fact]
        public void PlayerShotsKillAShipWhichPaysScoreResourcesAndEnergy()
        {
            using (GameDriver driver = StartGame())
            {
                Player player = Globals.mPlayer;
                EnemyShip ship = AddDrone(player.mPosition.X, 40f);
                float score = Globals.mScore;
                float energy = player.mEnergy;
                float resourcesGained = 0f;

                // B held down makes the player fire until the ship dies or 300 ticks pass.
                GamePad.SetState(PlayerIndex.One, GameDriver.Pad(Vector2.Zero, Buttons.B));
                for (int i = 0; i < 300 && ship.bIsAlive; i++)
                {
                    float resources = Globals.mResources;
                    driver.Tick();
                    // Only the last tick's gain is kept, which is the tick on which the kill paid
                    // out.
                    resourcesGained = Globals.mResources - resources;
                }
                GamePad.SetState(PlayerIndex.One, GameDriver.Pad());
                driver.Tick();

                // Wave 1 ships have 40% of the Drone's 40 health; rewards come from the config.
                Assert.DoesNotContain(ship, EnemyManager.mEnemyShips);
                Assert.Equal(score + 10f, Globals.mScore);
                // Expected gains are 10 score, 40 × 0.35 × 0.25 = 3.5 energy, and 8 × 0.8 = 6.4
                // resources, with 0.1 of slack for ordinary income on that tick.
                Assert.Equal(energy + 40f * 0.35f * 0.25f, player.mEnergy, 3);
                Assert.InRange(resourcesGained, 8f * 0.8f, 8f * 0.8f + 0.1f);
                Assert.Equal(40f * 0.4f, ship.mMaxHealth);
            }
        }

        private static string Event(string transform)
        {
            // Wraps one Drone event on the LeftToRight path with the given path transform
            // elements.
            return "<EnemyWaveEvent>" + transform + "<EnemyName>Drone</EnemyName><PathName>LeftToRight</PathName></EnemyWaveEvent>";
        }

        [Fact]
        public void WaveEventShipsFollowTheirMirroredAndTranslatedPathAndLeaveWithoutReward()
        {
            using (GameDriver driver = StartGame())
            {
                // LeftToRight: (-150,100) (-80,92) (0,85) (80,92) (150,100), inner Y variance 5, tolerance 6.
                string xml = "<EnemyWave><mWaveEvents>" +
                    Event("<bPerformPathXMirroring>true</bPerformPathXMirroring><mPathXMirroringPosition>10</mPathXMirroringPosition>" +
                        "<bPerformPathYTranslation>true</bPerformPathYTranslation><mPathYTranslationAmount>-20</mPathYTranslationAmount>") +
                    Event("<bPerformPathYMirroring>true</bPerformPathYMirroring><mPathYMirroringPosition>50</mPathYMirroringPosition>" +
                        "<bPerformPathXTranslation>true</bPerformPathXTranslation><mPathXTranslationAmount>5</mPathXTranslationAmount>") +
                    "</mWaveEvents></EnemyWave>";
                EnemyWave wave = EnemyWave.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

                // Ticking the event spawns its ship at once. Mirroring about Y 50 and shifting X
                // by 5 take the start (−150, 100) to (−145, 0) and the next node (−80, 92) to
                // (−75, 8), and the inner variance of 5 allows 3 to 13.
                wave.mWaveEvents[1].Tick();
                EnemyShip mirroredInY = EnemyManager.mEnemyShips.Last();
                Assert.Equal(new Vector3(-145f, 0f, 0f), mirroredInY.mPosition);
                Assert.Equal(-75f, mirroredInY.mTargetPosition.Value.X);
                Assert.InRange(mirroredInY.mTargetPosition.Value.Y, 3f, 13f);
                // The ship is marked dead so only the second spawn is followed.
                mirroredInY.bIsAlive = false;

                wave.mWaveEvents[0].Tick();
                EnemyShip ship = EnemyManager.mEnemyShips.Last();
                // Mirroring X about 10 gives x' = 20 − x, so −150 becomes 170, and shifting Y by
                // −20 takes 100 to 80.
                Assert.Equal(new Vector3(170f, 80f, 0f), ship.mPosition);
                ship.Health = ship.mMaxHealth = 100000f;   // let it pass the towers' fire

                // The five path nodes after the same transform: each x becomes 20 − x and each y
                // falls by 20.
                Vector2[] nodes = { new Vector2(170, 80), new Vector2(100, 72), new Vector2(20, 65), new Vector2(-60, 72), new Vector2(-130, 80) };
                float[] closest = nodes.Select(n => float.MaxValue).ToArray();
                float scoreGained = 0f;
                // Each node keeps the ship's closest approach over at most 1800 ticks, until the
                // ship leaves.
                for (int i = 0; i < 1800 && ship.bIsAlive; i++)
                {
                    float score = Globals.mScore;
                    driver.Tick();
                    scoreGained = Globals.mScore - score;
                    Vector2 at = new Vector2(ship.mPosition.X, ship.mPosition.Y);
                    closest = closest.Select((c, n) => System.Math.Min(c, Vector2.Distance(nodes[n], at))).ToArray();
                }

                Assert.False(ship.bIsAlive);
                // Every node must have been passed within 6 × 1.5 + 5 = 14 units: the tolerance of
                // 6 times 1.5, plus the variance of 5.
                Assert.All(closest, distance => Assert.InRange(distance, 0f, 6f * 1.5f + 5f));
                // The exit tick pays no score, so a ship that leaves gives no reward.
                Assert.Equal(0f, scoreGained);
                Assert.DoesNotContain(ship, EnemyManager.mEnemyShips);
            }
        }

        [Fact]
        public void WaveOneSpawnsItsEventsOnTimeAndEndsIntoTheCountdownOfWaveTwo()
        {
            using (GameDriver driver = StartGame())
            {
                // Wave01: 5 Drones at 0, 2, 4, 6, 8 s, then 4 Fighters at 12, 14, 16, 18 s.
                Assert.Equal(1, EnemyManager.WaveNumber);
                // 5 Drones and 4 Fighters make 9 ships.
                Assert.Equal(9, EnemyManager.ShipsTotalThisWave);
                // The wave starts after a countdown of about 10 s, well inside the cap of 660
                // ticks.
                driver.Until(() => EnemyManager.WaveStarted, 660);
                Assert.InRange(EnemyManager.TimeSinceWaveChange, 10f, 10.1f);
                Assert.True(Globals.mCurrentGameState == GameStateOld.PlayingMainGame);

                // The tick counts are measured from the wave start: 1 s shows 1 ship, 3 s shows 2,
                // 9.5 s shows 5, 11.9 s still 5, 12.1 s shows 6, and 19.5 s shows all 9.
                int[] ticks = { 60, 180, 570, 714, 726, 1170 };
                int[] spawned = { 1, 2, 5, 5, 6, 9 };
                // done holds the previous cumulative tick, so each pass advances only by the
                // difference.
                for (int i = 0, done = 0; i < ticks.Length; done = ticks[i++])
                {
                    driver.Tick(ticks[i] - done);
                    Assert.Equal(spawned[i], EnemyManager.ShipsSpawnedThisWave);
                }

                List<int> endedWith = new List<int>();
                // The handler is given the next wave's number and is removed afterwards, so the
                // static event does not keep the test's list alive.
                WaveEndedEventHandler ended = next => endedWith.Add(next);
                EnemyManager.WaveEndedEvent += ended;
                driver.Until(() => EnemyManager.WaveNumber == 2, 3000);
                EnemyManager.WaveEndedEvent -= ended;
                Assert.Equal(new[] { 2 }, endedWith);
                Assert.Empty(EnemyManager.mEnemyShips);
                Assert.True(!EnemyManager.WaveStarted && Globals.mCurrentGameState == GameStateOld.InBetweenWaves);
            }
        }

        [Fact]
        public void ShieldCosts25EnergyDrains50ASecondAndBlocksDamageWhileUp()
        {
            using (GameDriver driver = StartGame())
            {
                Player player = Globals.mPlayer;
                GamePadState trigger = new GamePadState(Vector2.Zero, Vector2.Zero, 1f, 0f);

                // 20 energy is below the 25 needed to raise the shield, so the trigger does
                // nothing.
                player.mEnergy = 20f;
                Pads(driver, trigger);
                Assert.False(player.bIsShieldActive);
                Assert.Equal(20f, player.mEnergy);
                Pads(driver, GameDriver.Pad());

                player.mEnergy = 100f;
                GamePad.SetState(PlayerIndex.One, trigger);
                driver.Tick(60);
                Assert.True(player.bIsShieldActive);
                // 100 − 25 to raise the shield − 50 over the one second held leaves 25.
                Assert.Equal(25f, player.mEnergy, 2);
                // The larger bounding radius covers the shield; it drops back to 2 once the shield
                // is down.
                Assert.Equal(12f, player.ObjectBoundingRadiusPercentage);
                float health = player.Health;
                // While the shield is up, TakeDamage reports 0 and health is unchanged.
                Assert.Equal(0f, player.TakeDamage(30f, null));
                Assert.Equal(health, player.Health);

                driver.Seconds(0.5f);
                // Another half second drains the last 25, which drops the shield and makes the
                // player damageable again.
                Assert.Equal(0f, player.mEnergy);
                Assert.True(!player.bIsShieldActive && player.bIsDamageable);
                Pads(driver, GameDriver.Pad());
                driver.Seconds(0.2f);
                Assert.Equal(2f, player.ObjectBoundingRadiusPercentage);
            }
        }

        [Fact]
        public void SpecialsCost500EnergyAndLeftShoulderCyclesThem()
        {
            using (GameDriver driver = StartGame())
            {
                Player player = Globals.mPlayer;
                GamePadState rb = GameDriver.Pad(Vector2.Zero, Buttons.RightShoulder);
                GamePadState lb = GameDriver.Pad(Vector2.Zero, Buttons.LeftShoulder);

                // Kills pay a quarter of 0.35 x the ship's max health, up to 1000 energy.
                player.mEnergy = 999f;
                EnemyShip ship = AddDrone(60f, 60f);
                ship.TakeDamage(ship.Health, player);
                // Energy is capped at 1000, so a kill starting from 999 ends at exactly 1000.
                Assert.Equal(1000f, player.mEnergy);

                player.mEnergy = 499f;
                AddDrone(60f, 60f);
                Pads(driver, rb, GameDriver.Pad());
                // 499 is below the cost of 500, so RB neither fires the special nor spends energy.
                Assert.Equal(499f, player.mEnergy);

                // The nuke destroys every ship and pays its score.
                player.mEnergy = 600f;
                float score = Globals.mScore;
                Pads(driver, rb, GameDriver.Pad());
                // 600 − 500 leaves 100. Only the Drone from the 499 attempt is alive, so the score
                // rises by one ship's 10.
                Assert.Equal(100f, player.mEnergy);
                Assert.Empty(EnemyManager.mEnemyShips);
                Assert.Equal(score + 10f, Globals.mScore);

                Pads(driver, lb, GameDriver.Pad());
                // LB moves the selection from KillAllEnemies to ShieldAll, then RegenAllTowers,
                // and a third press brings it back to KillAllEnemies.
                Assert.Equal(PlayerSpecial.ShieldAll, player.mSelectedSpecial);
                player.mEnergy = 500f;
                Pads(driver, rb, GameDriver.Pad());
                Assert.True(Globals.mSpecialShieldObject.bIsCollideable);

                Pads(driver, lb, GameDriver.Pad());
                Assert.Equal(PlayerSpecial.RegenAllTowers, player.mSelectedSpecial);
                TowerBase tower = Globals.mTowers[3];
                tower.TakeDamage(60f, null);
                player.mEnergy = 500f;
                Pads(driver, rb, GameDriver.Pad());
                Assert.Equal(0f, player.mEnergy);
                driver.Seconds(2f);
                // Two seconds after the 60 damage, the tower has regained 20 to 22 health.
                Assert.InRange(tower.Health, tower.mMaxHealth - 60f + 20f, tower.mMaxHealth - 60f + 22f);

                driver.Seconds(13f);
                // Fifteen seconds after the shield was raised, it no longer collides.
                Assert.False(Globals.mSpecialShieldObject.bIsCollideable);

                Pads(driver, lb, GameDriver.Pad());
                Assert.Equal(PlayerSpecial.KillAllEnemies, player.mSelectedSpecial);
            }
        }

        /// <summary>
        /// A fixed frame of 1/60 s lets Update be called directly, outside the game loop.
        /// </summary>
        private static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0), TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        [Fact]
        public void PooledEmpAndNapalmBombStartAfreshWhenTakenAgain()
        {
            using (GameDriver driver = StartGame())
            {
                EnemyShip ship = AddDrone(0f, 60f);
                // The EMP hits the ship and is destroyed, and the tick returns it to the pool.
                // Activating it again must not hit the old ship again and must start with 200
                // energy.
                EMP emp = (EMP)ProjectileManager.AddProjectile(ProjectileClass.EMP, ObjectOwner.Player, Globals.mPlayer);
                emp.HitDamageableObject(ship);
                emp.DestroyProjectile();
                driver.Tick();
                emp.ActivateProjectile();
                float health = ship.Health;
                emp.Update(Frame);
                Assert.Equal(health, ship.Health);
                Assert.Equal(200f, emp.mEnergy);

                // A bomb that hit an undamageable target spawns no fire, but its next shot does.
                NapalmBomb bomb = (NapalmBomb)ProjectileManager.AddProjectile(ProjectileClass.NapalmBomb, ObjectOwner.Enemy, ship);
                // The player cannot be damaged, so this hit spawns no fire. The bomb's next use,
                // activated and then destroyed, does spawn NapalmFire.
                Globals.mPlayer.bIsDamageable = false;
                bomb.HitDamageableObject(Globals.mPlayer);
                Assert.DoesNotContain(ProjectileManager.mEnemyProjectilesToActivate, p => p is NapalmFire);
                bomb.ActivateProjectile();
                bomb.DestroyProjectile();
                Assert.Contains(ProjectileManager.mEnemyProjectilesToActivate, p => p is NapalmFire);
            }
        }

        [Fact]
        public void FormationWithoutAPathIsAddedAndItsShipsKeepAFacing()
        {
            using (GameDriver driver = StartGame())
            {
                EnemyFormation formation = EnemyManager.AddFormation(@"Content\Formations\V5", @"Content\Enemies\Drone");
                Assert.Contains(formation, EnemyManager.mFormations);
                driver.Tick(5);
                // Five ticks after the formation is added without a path, no ship's rotation has
                // become NaN.
                Assert.All(formation.Ships, ship => Assert.False(float.IsNaN(ship.mRotation.Z)));
            }
        }

        [Fact]
        public void EnemyCustomParametersReadTheInvariantFormInAnyCulture()
        {
            string xml = "<EnemyConfig><mParametersNameList><EnemyCustomParameter>LaserSize</EnemyCustomParameter>" +
                "<EnemyCustomParameter>SuiciderStartPosition</EnemyCustomParameter></mParametersNameList>" +
                "<mParametersValueList><string>1.5</string><string>vector(-150.5,15,0)</string></mParametersValueList></EnemyConfig>";
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture uses a comma as the decimal separator, so "1.5" and the vector text
            // must be parsed with the invariant form. The original culture is restored in finally
            // even if an assertion fails.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                EnemyConfig config = EnemyConfig.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
                Assert.Equal(1.5f, config.GetFloatFromDictionary(EnemyCustomParameter.LaserSize));
                // The "vector(x,y,z)" text form is read into a Vector3.
                Assert.Equal(new Vector3(-150.5f, 15f, 0f), config.GetObjectFromDictionary(EnemyCustomParameter.SuiciderStartPosition));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RadialMenuAtAScreenPointUpdatesAndOpensInstantly()
        {
            using (GameDriver driver = StartGame())
            {
                RadialMenu menu = new RadialMenu(400f, 300f, 65f);
                menu.Update(Frame);
                menu.OpenInstantly();
                // With radius 65, the elements sit 65 + 65/(π/2) ≈ 106.4 from the centre: element
                // 0 to the right, and element 4 to the left.
                float distance = 65f + 65f / (float)(Math.PI / 2.0);
                Assert.Equal(new Vector2(400f + distance, 300f), menu.MenuElements[0].Position);
                Assert.Equal(400f - distance, menu.MenuElements[4].Position.X, 3);
            }
        }

        [Fact]
        public void HighScoresRankAScoreAboveEqualOnesAndKeepTheBestTen()
        {
            HighScores scores = new HighScores();
            scores.AddScore(500, "AAA");
            scores.AddScore(300, "BBB");
            scores.AddScore(300, "CCC");
            Assert.Equal(new[] { 500, 300, 300, 0 }, scores.mHighScores.Take(4));
            // A score equal to an existing one is placed above it, so the later CCC comes before
            // BBB. The zero-based rank of 300 is therefore 1, and 200 would rank 3.
            Assert.Equal(new[] { "AAA", "CCC", "BBB", null }, scores.mNames.Take(4));
            Assert.Equal(1, scores.GetScoreRank(300));
            Assert.Equal(3, scores.GetScoreRank(200));

            for (int i = 0; i < 7; i++)
                scores.AddScore(100 + i, "P" + i);
            // With all ten slots full, 99 is below every score, so it has no rank and is not
            // added.
            Assert.Equal(-1, scores.GetScoreRank(99));
            scores.AddScore(99, "LOW");
            Assert.DoesNotContain("LOW", scores.mNames);

            scores.AddScore(1000, "TOP");
            // 1000 goes to the top, and the lowest score, 100 from P0, drops off the table.
            Assert.Equal(new[] { 1000, 500, 300, 300, 106, 105, 104, 103, 102, 101 }, scores.mHighScores);
            Assert.Equal("TOP", scores.mNames[0]);
            Assert.DoesNotContain("P0", scores.mNames);
        }

        [Fact]
        public void ScoresAndConfigAreSavedOnExitAndLoadedOnTheNextStart()
        {
            string home;
            HighScores firstScores;
            using (GameDriver driver = new GameDriver(trial: false))
            {
                home = driver.Home;
                driver.Until(() => Swarm.Swarm.ms_oMainStorageDevice != null && Globals.mGameConfig != null, 6000);
                // The home folder is fresh, so neither file exists yet and both loads return null.
                Assert.Null(HighScores.LoadFromFile(Swarm.Swarm.ms_oMainStorageDevice, "EndlessSwarm", Settings.HighScoresFile));
                Assert.Null(GameConfig.LoadFromFile(Swarm.Swarm.ms_oMainStorageDevice, "EndlessSwarm", Settings.GameConfigFile));

                firstScores = Globals.mHighScores;
                firstScores.AddScore(1234, "ZED");
                GameConfig config = Globals.mGameConfig;
                config.SoundVolume = 1.4f;
                config.MusicVolume = -0.5f;
                // The volume setters clamp to the range 0 to 1.
                Assert.Equal(new[] { 1f, 0f }, new[] { config.SoundVolume, config.MusicVolume });
                config.SoundVolume = 0.3f;
                config.MusicVolume = 0.8f;
                // The music player runs at half the music volume: 0.8 × 0.5 = 0.4.
                Assert.Equal(0.4f, MediaPlayer.Volume, 4);
            }
            // Disposing the first driver saved the scores into the shared home folder.
            Assert.True(File.Exists(Path.Combine(home, "SavedGames", "EndlessSwarm", Settings.HighScoresFile)));

            using (GameDriver driver = new GameDriver(trial: false, home: home))
            {
                // The second start waits until loading has replaced the high score table with a
                // new instance.
                driver.Until(() => Swarm.Swarm.ms_oMainStorageDevice != null && Globals.mHighScores != firstScores, 6000);
                Assert.Equal(new[] { 1234, 0 }, Globals.mHighScores.mHighScores.Take(2));
                Assert.Equal("ZED", Globals.mHighScores.mNames[0]);
                Assert.Equal(new[] { 0.3f, 0.8f }, new[] { Globals.mGameConfig.SoundVolume, Globals.mGameConfig.MusicVolume });
            }
        }
    }
}
