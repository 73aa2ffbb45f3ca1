/*
 * Drives the whole game through GameDriver, from the join screen into the main menu and its pages,
 * with pad buttons and keys. It checks storage prompts, the high score table, volume sliders, How
 * To Play paging, unlock, quit and the full-screen toggle. Menus fade in and take input only when
 * they are ready, so Show waits until a string has been drawn before the test goes on. Choose
 * steps focus to a button and presses A, and Save writes a scores file where the game looks for
 * it. Tests that check saving run a second driver on the same home folder, and statics in Globals
 * are reset where a test depends on their start value.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GameGlobals;
using LorlaRix;
using LorlaRix.GUI;
using LorlaRix.Sensor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SwarmClasses;
using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void JoinPicksTheDeviceWithFreshFilesAndBGoesBackUnlessAPlayerTwoExists()
        {
            using (GameDriver driver = new GameDriver())
            {
                // Globals persists between tests, so both are cleared to make the checks below
                // reflect the values produced by this start.
                Globals.mHighScores = null;
                Globals.mGameConfig = null;
                Swarm.MainMenu menu = driver.ToMainFrame();

                Assert.NotNull(Swarm.Swarm.ms_oMainStorageDevice);
                // With no files present, the game starts from ten zero scores and full sound
                // volume.
                Assert.Equal(new int[10], Globals.mHighScores.mHighScores);
                Assert.Equal(1f, Globals.mGameConfig.SoundVolume);
                Assert.True(menu.mBtnNewGame.IsFocused);

                // While a second player exists, B keeps the main menu up. The try/finally clears
                // the static even if the assertion fails, so later tests do not inherit the
                // player.
                Globals.mPlayer2 = new Player(PlayerIndex.Two);
                try
                {
                    driver.Press(Buttons.B);
                    driver.Seconds(0.5f);
                    Assert.True(Drawn("New Game"));
                }
                finally
                {
                    Globals.mPlayer2 = null;
                }

                // With no second player, B goes back to the join screen.
                driver.Press(Buttons.B);
                Show(driver, "Press \u007F to Start");
                Assert.False(Drawn("New Game"));
            }
        }

        [Fact]
        public void WithoutADeviceTheNoStorageDevicePromptAsksAgainOnBAndPlaysOnWithoutSavingOnA()
        {
            using (GameDriver driver = new GameDriver())
            {
                // The static flag makes the game act as though no storage device could be
                // obtained, which brings up the prompt.
                Swarm.Swarm.ms_bSimulateDeviceNotObtained = true;
                driver.ToJoinFrame();
                Show(driver, "No Storage Device");
                // The half-second wait lets the prompt finish fading in, so it will accept input.
                driver.Seconds(0.5f);

                // B asks again: the new prompt ignores A until it has faded in.
                driver.Press(Buttons.B);
                driver.Press(Buttons.A);
                // Because this A came before the new prompt had faded in, it was ignored: the
                // prompt is still up and storage is not yet ignored.
                Assert.True(driver.Game.mSavePrompt.Visible);
                Assert.False(Swarm.Swarm.ms_bIgnoreStorageDevice);

                driver.Seconds(0.5f);
                driver.Press(Buttons.A);
                Assert.False(driver.Game.mSavePrompt.Visible);
                // Once the prompt has faded in, A dismisses it and sets the game to carry on
                // without storage.
                Assert.True(Swarm.Swarm.ms_bIgnoreStorageDevice);

                driver.Press(Buttons.A);
                Show(driver, "New Game");
                // Disposing runs the game's shutdown, and since storage is ignored, no SavedGames
                // folder is created.
                driver.Game.Dispose();
                Assert.False(Directory.Exists(Path.Combine(driver.Home, "SavedGames")));
            }
        }

        [Fact]
        public void HighScoresShowsTheSavedTableAndGoesBackWithBOrItsButton()
        {
            using (GameDriver driver = new GameDriver())
            {
                HighScores saved = new HighScores();
                saved.AddScore(1234567, "ALICE");
                saved.AddScore(500, "BOB");
                // The file has to exist before the driver reaches the main menu, because the
                // scores are read while joining.
                Save(driver.Home, saved);

                Swarm.MainMenu menu = driver.ToMainFrame();
                Choose(driver, menu.mBtnHighScores);
                Show(driver, "~ 1 ~");

                Assert.Equal("ALICE", menu.mLblNames[0].Text);
                // Scores are shown with thousands separators.
                Assert.Equal("1,234,567", menu.mLblScores[0].Text);
                Assert.Equal("BOB", menu.mLblNames[1].Text);
                // Empty slots show a dashed name and a score of 0.
                Assert.Equal("----------", menu.mLblNames[2].Text);
                Assert.Equal("0", menu.mLblScores[9].Text);
                Assert.True(Drawn("ALICE"));

                driver.Press(Buttons.B);
                Show(driver, "New Game");

                Choose(driver, menu.mBtnHighScores);
                Show(driver, "~ 1 ~");
                // When the page is opened again, focus is on its Back button, so A returns to the
                // main menu as B does.
                Assert.True(menu.mBtnHighScoresBack.IsFocused);
                driver.Press(Buttons.A);
                Show(driver, "New Game");
            }
        }

        [Fact]
        public void OptionsSlidersSetTheVolumesWhichAreSavedAtExitAndAppliedAtTheNextStart()
        {
            string home;
            using (GameDriver driver = new GameDriver())
            {
                home = driver.Home;
                Swarm.MainMenu menu = driver.ToMainFrame();
                Choose(driver, menu.mBtnOptions);
                Show(driver, "Sound Volume");
                Assert.Equal(1f, menu.mTrkOptionsSoundVolume.Value);

                // Focus starts on the sound slider, and up moves it to the music slider.
                driver.Press(Buttons.DPadUp);
                Assert.True(menu.mTrkOptionsMusicVolume.IsFocused);
                // Left held for half a second takes music from 1 to about 0.5.
                Keyboard.SetState(new KeyboardState(Keys.Left));
                driver.Seconds(0.5f);
                Keyboard.SetState(new KeyboardState());
                driver.Tick();

                driver.Press(Buttons.DPadUp);
                Assert.True(menu.mTrkOptionsSoundVolume.IsFocused);
                // The left stick, held for 15 ticks (0.25 s), lowers the sound setting into the
                // 0.7 to 0.8 range.
                driver.Hold(PlayerIndex.One, GameDriver.Pad(new Vector2(-1f, 0f)), 15);

                Assert.InRange(Globals.mGameConfig.MusicVolume, 0.45f, 0.55f);
                Assert.InRange(Globals.mGameConfig.SoundVolume, 0.7f, 0.8f);
                // The music player runs at half the music setting.
                Assert.Equal(Globals.mGameConfig.MusicVolume * 0.5f, MediaPlayer.Volume);
            }

            float music = Globals.mGameConfig.MusicVolume;
            float sound = Globals.mGameConfig.SoundVolume;
            // These values come from the config as it stood when the first game was disposed.
            // Clearing the config makes the second start load it from the shared home folder.
            Globals.mGameConfig = null;
            using (GameDriver driver = new GameDriver(home: home))
            {
                Swarm.MainMenu menu = driver.ToMainFrame();
                Assert.Equal(music * 0.5f, MediaPlayer.Volume);

                Choose(driver, menu.mBtnOptions);
                Show(driver, "Sound Volume");
                Assert.Equal(sound, menu.mTrkOptionsSoundVolume.Value);
                Assert.Equal(music, menu.mTrkOptionsMusicVolume.Value);
            }
        }

        [Fact]
        public void HowToPlayPagesWrapBothWaysAndCreditsShow()
        {
            using (GameDriver driver = new GameDriver())
            {
                Swarm.MainMenu menu = driver.ToMainFrame();
                Choose(driver, menu.mBtnHowToPlay);
                Show(driver, "Main Menu");

                // Left on the first page wraps round to the last page, the control layout.
                driver.Press(Buttons.DPadLeft);
                Assert.True(menu.mCtrlHowToPlayControlLayout.IsVisible);
                Assert.False(menu.mCtrlHowToPlayGeneral.IsVisible);
                driver.Press(Buttons.DPadRight);
                // Right returns to the first page, and the stick then moves one page further to
                // the player page, with only one description visible at a time.
                driver.Hold(PlayerIndex.One, GameDriver.Pad(new Vector2(1f, 0f)));
                Assert.True(menu.mCtrlHowToPlayPlayer.IsVisible);
                Assert.Single(menu.mHowToPlayDesciptionControls.FindAll(c => c.IsVisible));

                driver.Press(Buttons.B);
                Show(driver, "New Game");

                Choose(driver, menu.mBtnCredits);
                Show(driver, "Main Menu");
                driver.Press(Buttons.B);
                Show(driver, "New Game");
            }
        }

        [Fact]
        public void TrialUnlockGivesCannotPurchaseAndQuitCountsDownToExit()
        {
            using (GameDriver driver = new GameDriver())
            {
                bool exited = false;
                driver.Game.Exiting += delegate { exited = true; };
                Swarm.MainMenu menu = driver.ToMainFrame();

                Choose(driver, menu.mBtnUnlock);
                // Trial mode is the default here, so the unlock page is shown and A then gives the
                // Cannot Purchase prompt.
                Show(driver, "\u0080 Back    \u007F Unlock Game");
                driver.Press(Buttons.A);
                Show(driver, "Cannot Purchase");
                driver.Seconds(0.5f);
                driver.Press(Buttons.A);
                Assert.False(menu.mCannotBuyPrompt.Visible);
                driver.Press(Buttons.B);
                Show(driver, "New Game");

                Choose(driver, menu.mBtnQuit);
                Show(driver, "Seconds...");
                // After 9 s the countdown has not yet reached exit; the game must exit within 120
                // more ticks.
                driver.Seconds(9f);
                Assert.False(exited);
                driver.Until(() => exited, 120);
            }
        }

        [Fact]
        public void QuitInTheFullGameExitsAndDisposingSavesScoresAndConfig()
        {
            using (GameDriver driver = new GameDriver(trial: false))
            {
                bool exited = false;
                driver.Game.Exiting += delegate { exited = true; };
                Swarm.MainMenu menu = driver.ToMainFrame();

                Choose(driver, menu.mBtnQuit);
                // In the full game, Quit exits without the trial countdown.
                driver.Until(() => exited, 120);

                // Disposing writes both the scores and the config into the home folder.
                driver.Game.Dispose();
                string folder = Path.Combine(driver.Home, "SavedGames", "EndlessSwarm");
                Assert.True(File.Exists(Path.Combine(folder, "SwarmScores2.dat")));
                Assert.True(File.Exists(Path.Combine(folder, "SwarmConfig2.dat")));
            }
        }

        [Fact]
        public void AltEnterTogglesFullScreenOncePerPress()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.ToJoinFrame();
                bool before = GameCore.mGraphics.IsFullScreen;

                // The Alt+Enter combination toggles once per press, so a second press restores the
                // original state.
                driver.Keys(Keys.LeftAlt, Keys.Enter);
                Assert.NotEqual(before, GameCore.mGraphics.IsFullScreen);

                driver.Keys(Keys.LeftAlt, Keys.Enter);
                Assert.Equal(before, GameCore.mGraphics.IsFullScreen);
            }
        }

        /// <summary>
        /// Waits on the Join frame until the storage device is chosen (or the prompt shows): the
        /// frame reads no A before that.
        /// </summary>
        private static bool Drawn(string text)
        {
            // SpriteBatch.DrawnStrings holds the text that has been drawn, so this reports whether
            // the exact string has appeared.
            return SpriteBatch.DrawnStrings.Contains(text);
        }

        private static void Show(GameDriver driver, string text)
        {
            // Waits up to 300 ticks for the text to be drawn.
            driver.Until(() => Drawn(text), 300);
        }

        /// <summary>Steps focus down the Main frame to the button, then presses A.</summary>
        private static void Choose(GameDriver driver, Button button)
        {
            // At most ten Down presses are tried. If the button never gains focus, the assertion
            // stops the test before A is pressed.
            for (int i = 0; i < 10 && !button.IsFocused; i++)
                driver.Press(Buttons.DPadDown);
            Assert.True(button.IsFocused);
            driver.Press(Buttons.A);
        }

        private static void Save(string home, HighScores scores)
        {
            // These are the same folder and file name that the quit test finds after the game
            // saves, so the game reads this file as its own.
            string folder = Path.Combine(home, "SavedGames", "EndlessSwarm");
            Directory.CreateDirectory(folder);
            using (FileStream stream = File.Create(Path.Combine(folder, "SwarmScores2.dat")))
                new XmlSerializer(typeof(HighScores)).Serialize(stream, scores);
        }
    }
}
