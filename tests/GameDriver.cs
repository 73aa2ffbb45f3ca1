using System;
using System.IO;
using System.Reflection;
using LorlaRix.Sensor;
using SwarmClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tests
{
    /// <summary>
    /// Builds the game as Program.Main does and steps it with the stand-in's Tick, setting pad and
    /// keyboard states between frames. Saved games go to a fresh $HOME.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        public readonly Swarm.Swarm Game;
        public readonly string Home;

        public GameDriver(bool trial = true, string home = null)
        {
            Home = home ?? Path.Combine(Path.GetTempPath(), "swarm-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Guide.SimulateTrialMode = trial;
            MediaPlayer.Stop();
            Keyboard.SetState(new KeyboardState());
            GamePad.SetState(PlayerIndex.One, Pad());
            for (PlayerIndex p = PlayerIndex.Two; p <= PlayerIndex.Four; p++)
                GamePad.SetState(p, new GamePadState());
            Swarm.Swarm.ms_oMainStorageDevice = null;
            Swarm.Swarm.ms_bIgnoreStorageDevice = false;
            Swarm.Swarm.ms_bStorageDeviceSelectionActive = false;
            Swarm.Swarm.ms_bSimulateDeviceNotObtained = false;
            Swarm.Swarm.bGamerServicesCreated = false;
            // Every game subscribes to these static events and never leaves them: a test's game
            // must not share them with the games of the tests before it.
            foreach (Type type in new Type[] { typeof(SensorXNAKeyboard), typeof(SensorXNAMouse), typeof(SensorXNAGamePad), typeof(EnemyManager) })
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                        field.SetValue(null, null);
            TowerRank.TowerRanks.Clear();
            Game = new Swarm.Swarm();
        }

        /// <summary>A connected pad state with the given sticks and buttons.</summary>
        public static GamePadState Pad(Vector2 leftStick = default(Vector2), params Buttons[] buttons)
        {
            return new GamePadState(leftStick, Vector2.Zero, 0f, 0f, buttons);
        }

        public void Tick(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Game.Tick();
        }

        public void Seconds(float seconds)
        {
            Tick((int)Math.Ceiling(seconds * 60));
        }

        /// <summary>Ticks until the condition holds; fails after maxFrames.</summary>
        public void Until(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Game.Tick();
            if (!condition())
                throw new TimeoutException("condition not met in " + maxFrames + " frames");
        }

        /// <summary>Ticks until done, skipping tutorial tips with B when they show; fails after maxFrames.</summary>
        public void Play(Func<bool> done, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                if (SpriteBatch.DrawnStrings.Exists(s => s.Contains("Skip All")))
                    Press(Buttons.B);
                else
                    Game.Tick();
            }
            if (!done())
                throw new TimeoutException("not done in " + maxFrames + " frames");
        }

        /// <summary>Holds the state for a few frames, then releases it for a few.</summary>
        public void Hold(PlayerIndex pad, GamePadState state, int frames = 3)
        {
            GamePad.SetState(pad, state);
            Tick(frames);
            GamePad.SetState(pad, Pad());
            Tick(3);
        }

        public void Press(params Buttons[] buttons)
        {
            Hold(PlayerIndex.One, Pad(Vector2.Zero, buttons));
        }

        public void Keys(params Keys[] keys)
        {
            Keyboard.SetState(new KeyboardState(keys));
            Tick(3);
            Keyboard.SetState(new KeyboardState());
            Tick(3);
        }

        /// <summary>Loads, passes the splash screen and stops on the Join frame.</summary>
        public Swarm.MainMenu ToJoinFrame()
        {
            Until(() => Game.mMainMenuScreen != null && Game.mCurrentScreen == Game.mMainMenuScreen && Game.mMainMenuScreen.ScreenState == LorlaRix.ScreenState.Opened
                && (Swarm.Swarm.ms_oMainStorageDevice != null || Game.mSavePrompt.Visible), 6000);
            return Game.mMainMenuScreen;
        }

        /// <summary>Joins with A on pad One and waits for the Main frame.</summary>
        public Swarm.MainMenu ToMainFrame()
        {
            Swarm.MainMenu menu = ToJoinFrame();
            Press(Buttons.A);
            Until(() => Microsoft.Xna.Framework.Graphics.SpriteBatch.DrawnStrings.Contains("New Game") && menu.mBtnNewGame.Opacity >= 1f);
            return menu;
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
