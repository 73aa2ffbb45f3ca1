/*
 * Tests the end of a game from pad input alone: a GameDriver is taken through New Game to Game
 * Over, a high-score name is typed with the D-pad and A/B, and the table is checked in memory, in
 * the XML score file and on the menu's High Scores frame after a second driver starts on the same
 * home directory. ToGameOver and KillAll share the static Globals state with the game, so each
 * waits for the game state it needs before changing scores or health. Write and Read use
 * XmlSerializer on HighScores to seed and inspect the score file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GameGlobals;
using LorlaRix;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SwarmClasses;
using Xunit;

namespace Tests
{
    public class GameOverTests
    {
        [Fact]
        public void FullGameScoreIsNamedOnThePadSavedAndShownInHighScoresAfterRestart()
        {
            // A fresh directory per run keeps this test's score file apart from other runs; both
            // drivers below get it as their home, so the second one loads what the first saved.
            string home = Path.Combine(Path.GetTempPath(), "swarm-test-" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(home, "SavedGames", "EndlessSwarm", "SwarmScores2.dat");
            // Seeds ACE 9000 and BOB 5000, so the new 5000 ties BOB; the asserts below show a tied
            // new score is ranked above the older entry (rank "2", BOB pushed to third).
            HighScores saved = new HighScores();
            saved.AddScore(9000, "ACE");
            saved.AddScore(5000, "BOB");
            Write(saved, file);

            // The first argument false gives the full game; the trial test below uses the
            // parameterless constructor and gets the trial message instead.
            using (GameDriver driver = new GameDriver(false, home))
            {
                Swarm.MainGameScreen game = ToGameOver(driver, 5000);
                Assert.Equal("Game Over", game.mLblGameOver.Text);
                Assert.Equal("2", game.mLblHighScoreRank.Text);
                Assert.True(game.mTxtHighScoreName.IsEditing);

                driver.Press(Buttons.Start);                                // an empty name is not taken
                Assert.True(game.mTxtHighScoreName.IsEditing);
                driver.Press(Buttons.DPadDown);                             // A -> B
                driver.Press(Buttons.A);                                    // "B"
                driver.Press(Buttons.A);                                    // "BA"
                driver.Press(Buttons.B);                                    // "B"
                driver.Press(Buttons.DPadUp);                               // A -> ' '
                driver.Press(Buttons.DPadUp);                               // ' ' -> '0'
                driver.Press(Buttons.A);                                    // "B0"
                // While the name is still being edited, the table's second slot still holds the
                // seeded entry, so typed letters are only committed when Start confirms the name.
                Assert.Equal("BOB", Globals.mHighScores.mNames[1]);
                driver.Press(Buttons.Start);

                Assert.False(game.mTxtHighScoreName.IsEditing);
                Assert.Equal(new[] { "ACE", "B0", "BOB" }, new[] { Globals.mHighScores.mNames[0], Globals.mHighScores.mNames[1], Globals.mHighScores.mNames[2] });
                Assert.Equal(5000, Globals.mHighScores.mHighScores[1]);
                // Reads the file back on its own, inside the first driver's using block, so the
                // save must already have happened when the name was confirmed.
                HighScores onDisk = Read(file);
                Assert.Equal("B0", onDisk.mNames[1]);
                Assert.Equal(5000, onDisk.mHighScores[1]);
            }

            // A second driver on the same home stands for a restart: the High Scores frame can
            // only show "B0" if it was loaded from the file.
            using (GameDriver driver = new GameDriver(false, home))
            {
                Swarm.MainMenu menu = driver.ToMainFrame();
                // From the first focused menu button, one DPadDown reaches High Scores.
                driver.Press(Buttons.DPadDown);
                Assert.True(menu.mBtnHighScores.IsFocused);
                driver.Press(Buttons.A);
                // The labels are read only once the frame is visible and fully faded in.
                driver.Until(() => menu.mFrmHighScores.IsVisible && menu.mFrmHighScores.Opacity >= 1f);
                Assert.Equal("B0", menu.mLblNames[1].Text);
                // Scores are shown with a thousands separator: 5000 becomes "5,000".
                Assert.Equal("5,000", menu.mLblScores[1].Text);
                Assert.Equal("BOB", menu.mLblNames[2].Text);
            }
        }

        [Fact]
        public void TrialGameOverSaysScoresAreNotSavedAndWritesNothing()
        {
            using (GameDriver driver = new GameDriver())
            {
                Swarm.MainGameScreen game = ToGameOver(driver, 5000);
                // A few extra ticks after Game Over so the trial message has been set before it is
                // checked.
                driver.Tick(10);

                Assert.Equal("Scores not saved in trial", game.mLblTryAgain.Text);
                Assert.True(game.mLblTryAgain.IsVisible);
                Assert.False(game.mTxtHighScoreName.IsVisible);
                // No score entered the in-memory table, and the next assert checks that no score
                // file was created either.
                Assert.Equal(0, Globals.mHighScores.mHighScores[0]);
                Assert.False(File.Exists(Path.Combine(driver.Home, "SavedGames", "EndlessSwarm", "SwarmScores2.dat")));
            }
        }

        [Fact]
        public void AfterGameOverStartRestartsAndBackGoesToTheMenuWithoutResume()
        {
            using (GameDriver driver = new GameDriver(false))
            {
                // With no seeded scores, 300 takes the first place.
                Swarm.MainGameScreen game = ToGameOver(driver, 300);
                driver.Press(Buttons.A);
                driver.Press(Buttons.Start);                                // name "A" done
                driver.Press(Buttons.Start);                                // restart
                // Start after a confirmed name restarts at once: the state goes back to
                // NewGameStarting and the score to zero.
                Assert.Equal(GameStateOld.NewGameStarting, Globals.mCurrentGameState);
                Assert.Equal(0f, Globals.mScore);

                Swarm.MainMenu menu = driver.Game.mMainMenuScreen;
                driver.Play(() => Globals.mCurrentGameState == GameStateOld.InBetweenWaves);
                driver.Press(Buttons.Start);                                // pause, Back, and Resume Game shows
                driver.Until(() => game.mFrmPauseFrame.Opacity >= 1f);
                driver.Press(Buttons.Back);
                // Back from the pause frame mid-game opens the menu with Resume Game shown and
                // focused; A then returns to the same game screen.
                driver.Until(() => driver.Game.mCurrentScreen == menu && menu.ScreenState == ScreenState.Opened);
                Assert.True(menu.mBtnResumeGame.IsVisible && menu.mBtnResumeGame.IsFocused);
                driver.Press(Buttons.A);
                driver.Until(() => driver.Game.mCurrentScreen == game && game.ScreenState == ScreenState.Opened);

                // 200 ranks below the earlier 300, hence rank "2"; DPadDown then A enters the name
                // "B".
                Globals.mScore = 200;
                KillAll(driver);
                Assert.Equal("2", game.mLblHighScoreRank.Text);
                driver.Press(Buttons.DPadDown);
                driver.Press(Buttons.A);
                driver.Press(Buttons.Start);                                // the restarted game's name "B" done
                Assert.Equal(new[] { "A", "B" }, new[] { Globals.mHighScores.mNames[0], Globals.mHighScores.mNames[1] });

                // Back after Game Over also leaves for the menu, but the ended game cannot be
                // resumed, so focus falls on New Game.
                driver.Press(Buttons.Back);
                driver.Until(() => driver.Game.mCurrentScreen == menu && menu.ScreenState == ScreenState.Opened);
                Assert.False(menu.mBtnResumeGame.IsVisible);
                Assert.True(menu.mBtnNewGame.IsFocused);
            }
        }

        /// <summary>New Game, the intro, then the factories and the player destroyed as enemy
        /// hits do, with the score the kills would have made; waits until the Game Over frame
        /// has faded in.</summary>
        private static Swarm.MainGameScreen ToGameOver(GameDriver driver, float score)
        {
            // A on the main frame picks New Game, the button focused there first.
            driver.ToMainFrame();
            driver.Press(Buttons.A);
            // Factories and the player are only killed once the intro is over and the game is
            // between waves.
            driver.Play(() => Globals.mCurrentGameState == GameStateOld.InBetweenWaves);
            // No ships are shot, so the score the kills would have earned is written directly.
            Globals.mScore = score;
            KillAll(driver);
            return driver.Game.mMainGameScreen;
        }

        private static void KillAll(GameDriver driver)
        {
            // Returns at once when the game is already between waves, as it is when called from
            // ToGameOver.
            driver.Play(() => Globals.mCurrentGameState == GameStateOld.InBetweenWaves);
            foreach (Damageable target in new Damageable[] { Globals.mFactories[0], Globals.mFactories[1], Globals.mPlayer })
                target.TakeDamage(target.Health + 1f, null);
            Swarm.MainGameScreen game = driver.Game.mMainGameScreen;
            // Waits for the Game Over state and a fully faded-in frame so the rank and name box
            // have been set up before callers check them.
            driver.Play(() => Globals.mCurrentGameState == GameStateOld.GameOver && game.mFrmGameOverFrame.Opacity >= 1f);
        }

        private static void Write(HighScores scores, string file)
        {
            // Creates every missing folder on the path and does nothing when they already exist.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // File.Create overwrites any score file already there.
            using (FileStream stream = File.Create(file))
                new XmlSerializer(typeof(HighScores)).Serialize(stream, scores);
        }

        private static HighScores Read(string file)
        {
            // The file must exist; OpenRead throws otherwise.
            using (FileStream stream = File.OpenRead(file))
                return (HighScores)new XmlSerializer(typeof(HighScores)).Deserialize(stream);
        }
    }
}
