/*
 * Starts a game, joins through to the main menu, and checks that New Game has focus and that a
 * high score table has been loaded.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsToTheMainMenuAndJoinsWithA()
        {
            using (GameDriver driver = new GameDriver())
            {
                Swarm.MainMenu menu = driver.ToMainFrame();

                Assert.True(menu.mBtnNewGame.IsFocused);
                Assert.NotNull(GameGlobals.Globals.mHighScores);
            }
        }
    }
}
