using System.Reflection;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SwarmClasses;
using Xunit;

namespace Tests
{
    public class DataTests
    {
        /// <summary>An event's loaded asset, which the wave keeps in a private field.</summary>
        private static object Loaded(EnemyWaveEvent waveEvent, string field)
        {
            // Throws NullReferenceException if the field name no longer matches a private instance
            // field of EnemyWaveEvent, so renaming a field fails the test rather than passing it.
            return typeof(EnemyWaveEvent).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(waveEvent);
        }

        [Fact]
        public void AllTenWavesLoadWithTheirEnemiesPathsAndFormations()
        {
            using (GameDriver driver = new GameDriver())
            {
                // Reaching the Join frame means loading has finished, so the waves are expected to
                // be loaded by now.
                driver.ToJoinFrame();

                Assert.True(EnemyManager.bWavesLoaded);
                Assert.Equal(10, EnemyManager.mWaves.Length);
                for (int w = 0; w < EnemyManager.mWaves.Length; w++)
                {
                    EnemyWave wave = EnemyManager.mWaves[w];
                    Assert.True(wave != null, "wave " + (w + 1));
                    Assert.NotEmpty(wave.mWaveEvents);
                    foreach (EnemyWaveEvent e in wave.mWaveEvents)
                    {
                        string at = "wave " + (w + 1) + " " + e.EnemyName;
                        Assert.True(Loaded(e, "mEnemyConfig") is EnemyConfig, at + ": enemy");
                        Assert.True(e.mFrequency > 0, at + ": cooldown");
                        // "(none)" is the name an event carries when it has no path; only named
                        // paths are loaded and must have at least two nodes.
                        if (e.PathName != "(none)")
                        {
                            EnemyPath path = Loaded(e, "mEnemyPath") as EnemyPath;
                            Assert.True(path != null && path.Nodes.Count > 1, at + ": path " + e.PathName);
                        }
                        if (e.FormationName != "(none)")
                        {
                            EnemyFormationData formation = Loaded(e, "mEnemyFormationData") as EnemyFormationData;
                            Assert.True(formation != null && formation.FormationNodes.Count > 0, at + ": formation " + e.FormationName);
                            // A formation is only accepted together with a path; an event with a
                            // formation and "(none)" as its path fails here.
                            Assert.True(e.PathName != "(none)", at + ": a formation needs a path");
                        }
                    }
                }
            }
        }

        [Fact]
        public void WaveOneRunsUntilItEnds()
        {
            // nextWave stays 0 until the handler runs, which is what the wait below polls; the
            // other three start at -1 so they cannot match a real count by chance.
            int nextWave = 0, spawned = -1, total = -1, alive = -1;
            // The values are read inside the handler because the enemy list and counters can
            // change on later frames, before the test gets to look at them.
            WaveEndedEventHandler ended = delegate(int next)
            {
                nextWave = next;
                spawned = EnemyManager.ShipsSpawnedThisWave;
                total = EnemyManager.ShipsTotalThisWave;
                alive = EnemyManager.mEnemyShips.Count;
            };
            using (GameDriver driver = new GameDriver())
            {
                Swarm.MainMenu menu = driver.ToMainFrame();
                Assert.True(menu.mBtnNewGame.IsFocused);
                driver.Press(Buttons.A);

                // The tutorial tips pause the game; skip them all with B once the first is up.
                driver.Until(() => SpriteBatch.DrawnStrings.Exists(s => s.Contains("Skip All")));
                // 0.6 seconds is 36 frames at the 60 frames per second that Seconds assumes.
                driver.Seconds(0.6f);
                driver.Press(Buttons.B);
                // A single B press is expected to dismiss every tip, so no "Skip All" text is
                // drawn after it.
                Assert.False(SpriteBatch.DrawnStrings.Exists(s => s.Contains("Skip All")));

                // Subscribed only after the driver is built, because the GameDriver constructor
                // sets EnemyManager's static delegate fields to null and would drop an earlier
                // handler.
                EnemyManager.WaveEndedEvent += ended;
                try
                {
                    // 1200 frames is 20 seconds of game time for wave one to start.
                    driver.Until(() => EnemyManager.WaveNumber == 1 && EnemyManager.WaveStarted, 1200);
                    EnemyWave first = EnemyManager.CurrentWave;
                    Assert.Same(EnemyManager.mWaves[0], first);
                    // 6000 frames is 100 seconds of game time for wave one to end.
                    driver.Until(() => nextWave != 0, 6000);
                    // One frame past the event, so the wave number and current wave checked below
                    // are the ones in place after that frame.
                    driver.Tick();

                    Assert.Equal(2, nextWave);
                    Assert.Equal(first.NumShipsSpawned, total);
                    Assert.True(total > 0);
                    Assert.Equal(total, spawned);
                    Assert.Equal(0, alive);
                    Assert.Equal(2, EnemyManager.WaveNumber);
                    Assert.Same(EnemyManager.mWaves[1], EnemyManager.CurrentWave);
                    Assert.False(EnemyManager.WaveStarted);
                }
                finally
                {
                    // Removed in finally so the handler is detached even when an assertion above
                    // throws.
                    EnemyManager.WaveEndedEvent -= ended;
                }
            }
        }
    }
}
