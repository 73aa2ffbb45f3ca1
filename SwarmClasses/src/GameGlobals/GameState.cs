/*
 * Two holders of named static instances, one of GameStateSwitch values and one of GameState
 * values. Each is built from a string matching its field name. They are created once, when their
 * class is first used.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using LorlaRix;


namespace GameGlobals
{
    public static class GameStateSwitchOld
    {
        public static GameStateSwitch MainMenu = new GameStateSwitch("MainMenu");
        public static GameStateSwitch MainGameNew = new GameStateSwitch("MainGameNew");
        public static GameStateSwitch MainGameResume = new GameStateSwitch("MainGameResume");
        public static GameStateSwitch Quit = new GameStateSwitch("Quit");
    }

    public class GameStateOld
    {
        public static GameState MainMenu = new GameState("MainMenu");
        public static GameState NewGameStarting = new GameState("NewGameStarting");
        public static GameState PlayingMainGame = new GameState("PlayingMainGame");
        public static GameState InBetweenWaves = new GameState("InBetweenWaves");
        public static GameState GameOver = new GameState("GameOver");
    }
}
