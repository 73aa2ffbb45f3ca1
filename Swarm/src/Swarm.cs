/*
 * Runs the game and spreads its loading across frames. The first LoadContent, from
 * base.Initialize, only makes the sprite batch and font, and the first Draw prints a loading
 * message and sets bFirstFrameRendered. The next Update calls LoadContent again to queue content
 * paths. Each later Update performs one preload step (enemy waves, models, textures, gamer
 * services) and returns, while Draw animates the loading text. After that, Update opens the splash
 * screen, switches screens by the state the current screen returns, and handles the storage device
 * prompt. Dispose saves high scores and settings to a connected device.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using LorlaRix;
using LorlaRix.GUI;
using LorlaRix.Graphics;
using LorlaRix.Sensor;
using CoreClasses;
using GameGlobals;
using SwarmClasses;
#endregion


namespace Swarm
{
    public class Swarm : AlteredGame
    {
        // ***************************
        // Static, externally-accessible instance variables
        // ***************************

        // Preloaders for content
        public static ContentPreLoader<Microsoft.Xna.Framework.Graphics.Model> msModelPreLoader = new ContentPreLoader<Microsoft.Xna.Framework.Graphics.Model>();
        /// <summary>
        /// Both preloaders are filled by the second LoadContent call and drained one step per
        /// Update until their ContentStack counts reach 0. Draw keeps showing the loading text
        /// while either one is non-empty.
        /// </summary>
        public static ContentPreLoader<Microsoft.Xna.Framework.Graphics.Texture2D> msTexturePreLoader = new ContentPreLoader<Texture2D>();

        // Storage info
        public static StorageDevice ms_oMainStorageDevice = null;
        /// <summary>
        /// Set when the player confirms playing without a storage device.
        /// </summary>
        public static bool ms_bIgnoreStorageDevice = false;
        /// <summary>
        /// True while the storage device selector is open, so PromptForStorageDevice does not open
        /// a second one.
        /// </summary>
        public static bool ms_bStorageDeviceSelectionActive = false;
        /// <summary>
        /// When true, MainStorageDeviceSelected throws away the chosen device, so the no-device
        /// path runs.
        /// </summary>
        public static bool ms_bSimulateDeviceNotObtained = false;

        // Are gamer services created?
        public static bool bGamerServicesCreated = false;

        // ***************************
        // Public instance variables
        // ***************************

        public int numFrames;
        /// <summary>
        /// Frame statistics, added to by Draw only on frames that render the current screen;
        /// numFrames counts just those frames.
        /// </summary>
        public int sumParticles;
        public int sumVerts;
        /// <summary>
        /// Each rendered frame recomputes the averages as sum / numFrames. For example, 100, 0 and
        /// 200 particles over three frames give 100.
        /// </summary>
        public float avgParticles;
        public float avgVerts;

        /// <summary>
        /// The screen that receives Update, Render and input. It changes only through
        /// SetCurrentScreen.
        /// </summary>
        public Screen mCurrentScreen;
        public MainMenu mMainMenuScreen;
        public SplashScreen mSplashScreen;
        public MainGameScreen mMainGameScreen;
        /// <summary>
        /// Shown by MainStorageDeviceSelected when no device was chosen; Update reads the answer.
        /// </summary>
        public PopUpPrompt mSavePrompt = new PopUpPrompt();

        /// <summary>
        /// Set by the first Draw; until then Update skips the loading chain.
        /// </summary>
        public bool bFirstFrameRendered;
        /// <summary>
        /// Set by Update just before the second LoadContent call, so that call happens only once.
        /// </summary>
        public bool bContentLoaded;
        /// <summary>
        /// True from the second LoadContent call until the preload chain in Update finishes.
        /// </summary>
        public bool bContentPreLoadInProgress;
        /// <summary>
        /// Set along with bContentLoaded but acted on only after the preload chain ends, because
        /// every chain step returns early.
        /// </summary>
        public bool bLoadingJustFinished;

        // ***************************
        // Private member variables
        // ***************************

        private int mPreferredWindowWidth = 1280;
        /// <summary>
        /// The window size passed to GameCore.Initialize, and restored by ToggleFullScreen when
        /// leaving full screen.
        /// </summary>
        private int mPreferredWindowHeight = 720;

        // When changing window modes, keep track of not going back twice in a single frame
        private bool bJustWentFullScreen;
        /// <summary>
        /// While false, PreparingDeviceSettings turns on the automatic depth stencil that Draw
        /// clears every frame.
        /// </summary>
        private bool bEnableDrawScaling;

        // For loading spinner so the user doesn't think we've hung
        private float fLoadingTimer = 0.25f;
        /// <summary>
        /// nNumDots starts at 3, so the first tick of fLoadingTimer wraps it to 0.
        /// </summary>
        private int nNumDots = 3;

        public Swarm()
        {
            // Set prefered screen sizes
            mPreferredWindowWidth = 1280;
            mPreferredWindowHeight = 720;
            bEnableDrawScaling = false;

            // Set the global game variables
            GameCore.mGame = this;

            // The GameCore.Initalize call must be the first thing an AlteredGame does in its constructor
            GameCore.Initialize(new GraphicsDeviceManager(this), Content, mPreferredWindowWidth, mPreferredWindowHeight);
            GameCore.mGraphics.PreferMultiSampling = false;
            this.IsMouseVisible = true;
            UseDrawScaling = true;
            CanToggleFullScreen = false;    // ProcessKeyboard handles Alt+Enter itself

            // XNA raises this event before creating or resetting the device, so the depth stencil
            // choice takes effect on every device it builds.
            GameCore.mGraphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(PreparingDeviceSettings);
        }

        protected override void Initialize()
        {
            // With a variable step, Update and Draw run once per frame, and
            // gameTime.ElapsedGameTime carries the real frame time, which Draw's loading animation
            // uses.
            this.IsFixedTimeStep = false;   // Enable variable time step drawing!

            // Set up mouse and keyboard handling. You only have to do this once.
            SensorXNAMouse.Init(GameCore.mGraphics.PreferredBackBufferWidth, GameCore.mGraphics.PreferredBackBufferHeight);
            SensorXNAKeyboard.Init();
            SensorXNAGamePad.Init();
            // Input arrives through these events; ProcessKeyboard and ProcessMouse forward it to
            // the current screen.
            SensorXNAKeyboard.ProcessKeyboardEvent += new KeyboardEventHandler(ProcessKeyboard);
            SensorXNAMouse.ProcessMouseEvent += new MouseEventHandler(ProcessMouse);

            GameCore.mCamera = new OrthoCamera(this);
            // Added to Components, so base.Update and base.Draw drive the camera.
            Components.Add(GameCore.mCamera);
            GameCore.mCamera.Position = new Vector3(0, 0, 100);
            GameCore.mCamera.Rotation = new Vector3(0, -1.570796f, 0);

            (GameCore.mCamera as OrthoCamera).ViewPortZoomFactor = 74.0f;
            (GameCore.mCamera as OrthoCamera).ViewPortXOffset = 0;
            (GameCore.mCamera as OrthoCamera).ViewPortYOffset = 60;

            // Do not call generate and add font textures here - We have no way to automatically get rid of them through the unload process.

            {

                GameGlobals.Sounds.Initialize();

                // Create Line Manager
                GameCore.mLineManager = new LineManager();

                Globals.Init();

                // The screens are created here but load their content only in the second
                // LoadContent call.
                mMainMenuScreen = new MainMenu(this);
                mMainGameScreen = new MainGameScreen(this);
                mSplashScreen = new SplashScreen(this);

                // Since our window is actually fullscreen mode by default, switch here to a windowed mode.
                ToggleFullScreen();
                // Marks the toggle. The first Update then skips the global and screen updates, and
                // an Alt+Enter in that frame is not taken as a second toggle.
                bJustWentFullScreen = true;

                // With vertical sync off, frames are not paced to the display refresh.
                GameCore.mGraphics.SynchronizeWithVerticalRetrace = false;

                // Call the base class, which will automatically call the LoadContent function.
                base.Initialize();
            }
        }

        /// <summary>
        /// Saves high scores and config only when a device was chosen and is still connected;
        /// otherwise nothing is written. It uses the same container and file names that
        /// MainStorageDeviceSelected loads from.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Globals.mHighScores != null)
            {
                if (ms_oMainStorageDevice != null && ms_oMainStorageDevice.IsConnected)
                {
                    Globals.mHighScores.SaveToFile(ms_oMainStorageDevice, "EndlessSwarm", Settings.HighScoresFile);
                }
            }

            if (Globals.mGameConfig != null)
            {
                if (ms_oMainStorageDevice != null && ms_oMainStorageDevice.IsConnected)
                {
                    Globals.mGameConfig.SaveToFile(ms_oMainStorageDevice, "EndlessSwarm", Settings.GameConfigFile);
                }
            }

            base.Dispose(disposing);
        }

        private void PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            // bEnableDrawScaling is false, so this enables the depth stencil, which Draw clears
            // every frame.
            e.GraphicsDeviceInformation.PresentationParameters.EnableAutoDepthStencil = !bEnableDrawScaling;
        }

        /// <summary>
        /// Runs twice. The first call, from base.Initialize, makes only the sprite batch and font
        /// so the first Draw can print the loading text. The second call, from Update after that
        /// frame, queues everything else.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();


            // At this point, let's check for this, since everything else
            // within the game doesn't really work with this. We can
            // handle having this be true only during the first frame.
            if (bEnableDrawScaling)
            {
                Microsoft.Xna.Framework.Graphics.PresentationParameters pp;
                pp = GameCore.GraphicsDevice.PresentationParameters;
            }

            if (!bFirstFrameRendered)
            {
                // I shouldn't have to do the legwork of creating spritebatch like this!
                GameCore.mSpriteBatch = new SpriteBatch(GameCore.GraphicsDevice);

                // First, we need to load the font, so that we can load the splash to a message.
                GameCore.mBasicFont = GameCore.mContent.Load<SpriteFont>("Content\\Fonts\\SwarmFont");
            }
            else
            {
                Globals.LoadContent();

                GameCore.mLineManager.Init("Content\\Effects\\Line");

                // In LoadContent, let's queue up all the paths to content we expect... There's got to be a better way to do this!
                msModelPreLoader.ContentStack.Push("Content\\Models\\AlphaFighter");
                // Only paths are queued here; the models load later, one preloader step per
                // Update.
                msModelPreLoader.ContentStack.Push("Content\\Models\\boss");
                msModelPreLoader.ContentStack.Push("Content\\Models\\bridge");
                msModelPreLoader.ContentStack.Push("Content\\Models\\buildslot");
                msModelPreLoader.ContentStack.Push("Content\\Models\\CubeFighter");
                msModelPreLoader.ContentStack.Push("Content\\Models\\dualmgturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\dualtower");
                msModelPreLoader.ContentStack.Push("Content\\Models\\empball");
                msModelPreLoader.ContentStack.Push("Content\\Models\\empturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\enemytest");
                msModelPreLoader.ContentStack.Push("Content\\Models\\factory");
                msModelPreLoader.ContentStack.Push("Content\\Models\\flakball");
                msModelPreLoader.ContentStack.Push("Content\\Models\\flakturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\foundation");
                msModelPreLoader.ContentStack.Push("Content\\Models\\homingmissile");
                msModelPreLoader.ContentStack.Push("Content\\Models\\homingturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\laserturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\lpbullet");
                msModelPreLoader.ContentStack.Push("Content\\Models\\mgbullet");
                msModelPreLoader.ContentStack.Push("Content\\Models\\mgturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\missile");
                msModelPreLoader.ContentStack.Push("Content\\Models\\missileturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\napalmer");
                msModelPreLoader.ContentStack.Push("Content\\Models\\plagueturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\player");
                msModelPreLoader.ContentStack.Push("Content\\Models\\simpleturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\sphere");
                msModelPreLoader.ContentStack.Push("Content\\Models\\SpiralEnemy");
                msModelPreLoader.ContentStack.Push("Content\\Models\\spreadprojectile");
                msModelPreLoader.ContentStack.Push("Content\\Models\\spreadturret");
                msModelPreLoader.ContentStack.Push("Content\\Models\\suicidership");
                msModelPreLoader.ContentStack.Push("Content\\Models\\teleportership");
                msModelPreLoader.ContentStack.Push("Content\\Models\\testcube");
                msModelPreLoader.ContentStack.Push("Content\\Models\\towerbase");
                msModelPreLoader.ContentStack.Push("Content\\Models\\towerbasesimple");
                msModelPreLoader.ContentStack.Push("Content\\Models\\towerbasetier2");
                msModelPreLoader.ContentStack.Push("Content\\Models\\towerbuild");
                msModelPreLoader.ContentStack.Push("Content\\Models\\towercannon");
                msModelPreLoader.ContentStack.Push("Content\\Models\\ufo");
                msModelPreLoader.ContentStack.Push("Content\\Models\\vertmarker");

                // Built primitive:
                msModelPreLoader.ContentStack.Push("Content\\Models\\basiccube");

                // Textures are drained only after the model stack is empty.
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\AlteredLogo");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\BaseTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\circle");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\DualTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\EMPTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\EMPTowerSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\explosion");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\FlakTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\FlakTowerSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\GameIcon");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\Glow");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\HealthPlus");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\HealthPlusBorder");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\hmrender");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\HomingTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\HomingTowerSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\KillAll");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\LaserTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\LaserTowerSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\Locked");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\LockedSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\MachineGunTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\MachineGunTowerSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\MissileTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\MissileTowerSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\PlagueTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\PlagueTowerSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\Rank1");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\Rank2");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\Rank3");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\RegenAll");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\ShieldAll");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\ShieldTexture");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\SpreadTower");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\SpreadTowerSelect");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\Upgrade");
                msTexturePreLoader.ContentStack.Push("Content\\Textures\\UpgradeSelect");

                // Load the screens that need their own content.
                mMainMenuScreen.LoadContent();
                // These screens load their own content directly in this call rather than through
                // the preloaders.
                mMainGameScreen.LoadContent();
                mSplashScreen.LoadContent();
                mSavePrompt.LoadContent();

                // Hands control to the preload chain in Update.
                bContentPreLoadInProgress = true;
            }
        }

        protected override void UnloadContent()
        {
            GameCore.mContent.Unload(); // This call is necessary to unload any assets handled by the ContentManager.
            base.UnloadContent();
        }

        /// <summary>
        /// While loading, each call does one step and returns, so Draw runs between steps and the
        /// loading text keeps moving.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            if (bFirstFrameRendered)
            {
                if (!bContentLoaded)
                {
                    // Set before LoadContent so the next Update goes to the preload chain instead
                    // of loading again.
                    bContentLoaded = true;
                    LoadContent();
                    bLoadingJustFinished = true;
                    return;
                }
                else if (bContentPreLoadInProgress)
                {
                    // Repeats on each Update until EnemyManager.bWavesLoaded is true. Every pass
                    // adds clones of the events of wave nCurrentWaveLoaded - 1 to the shared
                    // MainGameScreen.mWaveGenerator pool.
                    if (!EnemyManager.bWavesLoaded)
                    {
                        // Start by loading all enemy waves!
                        EnemyManager.LoadWaves();
                        MainGameScreen.mWaveGenerator.CloneEventsFromWave(EnemyManager.mWaves[EnemyManager.nCurrentWaveLoaded - 1]);
                    }
                    else
                    {
                        if (msModelPreLoader.ContentStack.Count > 0)
                        {
                            // Models come before textures, and the else-if limits each Update to
                            // one preloader step.
                            msModelPreLoader.Update();
                        }
                        else if (msTexturePreLoader.ContentStack.Count > 0)
                        {
                            msTexturePreLoader.Update();
                        }
                        else
                        {
                            if (bGamerServicesCreated == false)
                            {
                                // Once content is loaded and waves have been parsed, let's add the GamerServicesComponent
                                // Somewhere around here...
                                Components.Add(new GamerServicesComponent(this));
                                // The component is added once, after waves and content; the
                                // following Update then ends the preload chain.
                                bGamerServicesCreated = true;
                            }
                            else
                            {
                                // Ends the chain, so the next Update falls through to normal
                                // processing.
                                bContentPreLoadInProgress = false;
                            }
                        }
                    }
                    return;
                }
            }

            // Update global game time
            GameCore.mGameTime = gameTime;

            // AudioEngine doesn't get updated automatically even though AlteredGame inherits from Game.
            GameCore.mAudioEngine.Update();

            // XNA References this base call, so you need to keep it long-term for proper routing to work.
            base.Update(gameTime);

            // Handle when loading has just finished
            if (bLoadingJustFinished)
            {
                // bLoadingJustFinished was set with the second LoadContent call but is handled
                // only now, on the first Update after the preload chain, so the splash opens once
                // loading is complete.
                bLoadingJustFinished = false;

                // All loading stuff will not be available until just after the first frame has been drawn
                // (which is why we can't do a typical LoadContent). In any case, once we're done we'll want
                // to open our splash screen, after which we'll move on to the main menu.

                SetCurrentScreen(mSplashScreen);
                mCurrentScreen.Open();
                return;
            }

            // The global update, the screen update and the save prompt are skipped for the one
            // Update after a full-screen toggle.
            if (!bJustWentFullScreen)
            {
                Globals.Update(gameTime);

                bool isVisible = false;
                if (bGamerServicesCreated)
                {
                    // Guide is read only after the gamer services component exists. While the
                    // Guide is visible, the current screen is not updated.
                    isVisible = Guide.IsVisible;
                }

                // Check current screen
                if (mCurrentScreen != null && !isVisible)
                {
                    // While the save prompt is up the screen does not update, except a screen
                    // still opening advances its fade.
                    if (mSavePrompt.Visible == false)
                    {
                        // The screen returns the switch it wants; any value not handled below
                        // keeps the same screen.
                        GameStateSwitch nextState = mCurrentScreen.Update(GameCore.mGameTime);

                        // Check for a change in state
                        if (nextState == GameStateSwitchOld.MainMenu)
                        {
                            // Show or Hide the main menu accordingly
                            Globals.bIsPaused = false;  // Just to make sure...? =)
                            // After a game over the resume button is hidden. Otherwise it is shown
                            // and focused only when the main game is between waves, starting or
                            // playing.
                            if (Globals.mCurrentGameState == GameStateOld.GameOver)
                            {
                                // Hide the view resume button if the last game ended.
                                mMainMenuScreen.mBtnResumeGame.Hide();
                            }
                            else
                            {
                                if (mMainGameScreen.CurrentScreenGameState == GameStateOld.InBetweenWaves ||
                                    mMainGameScreen.CurrentScreenGameState == GameStateOld.NewGameStarting ||
                                    mMainGameScreen.CurrentScreenGameState == GameStateOld.PlayingMainGame)
                                {
                                    // In any other state, don't worry about it - just display the object as is.
                                    mMainMenuScreen.mBtnResumeGame.Show();

                                    mMainMenuScreen.mFrmMain.FocusControl(mMainMenuScreen.mBtnResumeGame);
                                }
                            }

                            SetCurrentScreen(mMainMenuScreen);
                        }
                        else if (nextState == GameStateSwitchOld.MainGameNew)
                        {
                            // A new game resets the main game screen before showing it.
                            // MainGameResume shows it without a reset, so the game in progress is
                            // kept.
                            mMainGameScreen.PrepareForNewGame();
                            SetCurrentScreen(mMainGameScreen);
                        }
                        else if (nextState == GameStateSwitchOld.MainGameResume)
                        {
                            SetCurrentScreen(mMainGameScreen);
                        }
                        else if (nextState == GameStateSwitchOld.Quit)
                        {
                            // Exit the application.
                            this.Exit();
                        }
                    }
                    else if (mCurrentScreen.ScreenState == ScreenState.Opening)
                    {
                        // Update the fading in/out state...
                        mCurrentScreen.UpdateOpening(gameTime);
                    }
                }

                // The prompt updates even while the Guide is visible or no screen is set.
                mSavePrompt.Update(gameTime);

                // PromptJustClosed is cleared here, so each close is handled only once.
                if (mSavePrompt.PromptJustClosed == true)
                {
                    mSavePrompt.PromptJustClosed = false;
                    // True means the player keeps playing without saving. False opens the device
                    // selector again, so the choice repeats until a device is picked or the player
                    // accepts.
                    if (mSavePrompt.Result == true)
                    {
                        // Don't ask anymore; just go ahead and assume we're playing without saving
                        ms_bIgnoreStorageDevice = true;
                    }
                    else
                    {
                        PromptForStorageDevice();
                    }
                }
            }

            if (bJustWentFullScreen)
            {
                // Cleared at the end of the Update after a toggle; from then on ProcessKeyboard
                // can toggle again.
                bJustWentFullScreen = false;
            }
        }

        /// <summary>
        /// Does nothing while a selection is already running or the Guide is visible, so callers
        /// may have to try again. It reads Guide, which the rest of this class touches only after
        /// the gamer services component is added.
        /// </summary>
        public void PromptForStorageDevice()
        {
            if (!ms_bStorageDeviceSelectionActive)
            {
                if (!Guide.IsVisible)
                {
                    ms_bStorageDeviceSelectionActive = true;

                    // The selector runs asynchronously and calls MainStorageDeviceSelected when it
                    // ends.
                    Guide.BeginShowStorageDeviceSelector(MainStorageDeviceSelected, null);
                }
            }
        }

        private void MainStorageDeviceSelected(IAsyncResult result)
        {
            // The result may be null; the code below treats null as no device chosen.
            ms_oMainStorageDevice = Guide.EndShowStorageDeviceSelector(result);

            if (ms_bSimulateDeviceNotObtained)
            {
                ms_oMainStorageDevice = null;
            }

            // Regardless of whether a selection was made or not, the selection is now over.

            ms_bStorageDeviceSelectionActive = false;

            // The active flag was cleared just above so that a later PromptForStorageDevice can
            // open the selector again. A null device shows the save prompt, and Update handles the
            // answer.
            if (ms_oMainStorageDevice == null)
            {
                mSavePrompt.Show("No Storage Device",
                    "You have not selected a storage device. Without " +
                    "one selected, you will not be able to save " +
                    "high scores or settings. Are you sure you wish to do this?");
            }
            else
            {
                // A device that is not connected loads nothing, and Globals.mHighScores and
                // Globals.mGameConfig stay as they were.
                if (ms_oMainStorageDevice.IsConnected)
                {
                    Globals.mHighScores = HighScores.LoadFromFile(ms_oMainStorageDevice, "EndlessSwarm", Settings.HighScoresFile);
                    // A null load result is replaced with a new object, so both globals are
                    // non-null once a connected device is chosen.
                    if (Globals.mHighScores == null)
                    {
                        Globals.mHighScores = new HighScores();
                    }

                    Globals.mGameConfig = GameConfig.LoadFromFile(ms_oMainStorageDevice, "EndlessSwarm", Settings.GameConfigFile);
                    if (Globals.mGameConfig == null)
                    {
                        Globals.mGameConfig = new GameConfig();
                    }
                }
            }
        }

        /// <summary>
        /// Works in three modes. The first call prints a fixed loading message, the next calls
        /// print animated dots while any preload work remains, and after that it renders the
        /// current screen and updates the frame statistics.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            {
                // The depth buffer is cleared on every frame, whichever branch runs.
                GameCore.mGraphics.GraphicsDevice.Clear(ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

                if (bFirstFrameRendered == false)
                {
                    // This is so much work.... there's got to be an easier way.
                    bFirstFrameRendered = true;

                    GameCore.mGraphics.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 1.0f, 0);

                    GameCore.mSpriteBatch.Begin();

                    Vector2 v = GameCore.mBasicFont.MeasureString("Loading...");
                    // (640, 360) is the centre of the 1280 x 720 preferred window, and half the
                    // measured size is subtracted to centre the text.
                    GameCore.mSpriteBatch.DrawString(GameCore.mBasicFont, "Loading...", new Vector2(640 - (int)(v.X / 2), 360 - (int)(v.Y / 2)), Microsoft.Xna.Framework.Graphics.Color.White);


                    GameCore.mSpriteBatch.End();
                    base.Draw(gameTime);
                }
                else
                {
                    if (msModelPreLoader.ContentStack.Count > 0 || msTexturePreLoader.ContentStack.Count > 0 || bGamerServicesCreated == false ||
                        SwarmClasses.EnemyManager.bWavesLoaded == false)
                    {
                        // Update fLoadingTimer
                        fLoadingTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        // Adding 0.25 instead of resetting keeps the leftover time, so the dots
                        // advance every 0.25 even when frame times do not divide it evenly.
                        // nNumDots cycles 0, 1, 2, 3, 0.
                        if (fLoadingTimer <= 0)
                        {
                            fLoadingTimer += 0.25f;

                            ++nNumDots;

                            if (nNumDots > 3)
                            {
                                nNumDots = 0;
                            }
                        }

                        string sLoadingText = "Loading";
                        // nNumDots 0 has no case, which leaves plain "Loading".
                        switch (nNumDots)
                        {
                            case 1:
                                sLoadingText += ".";
                                break;
                            case 2:
                                sLoadingText += "..";
                                break;
                            case 3:
                                sLoadingText += "...";
                                break;
                        }

                        GameCore.mGraphics.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 1.0f, 0);

                        GameCore.mSpriteBatch.Begin();

                        // The position is measured from "Loading..." rather than from
                        // sLoadingText, so the left edge stays fixed while the dots change.
                        Vector2 v = GameCore.mBasicFont.MeasureString("Loading...");
                        GameCore.mSpriteBatch.DrawString(GameCore.mBasicFont, sLoadingText, new Vector2(640 - (int)(v.X / 2), 360 - (int)(v.Y / 2)), Microsoft.Xna.Framework.Graphics.Color.White);


                        GameCore.mSpriteBatch.End();
                    }
                    else
                    {
                        
                        GameCore.mGraphics.GraphicsDevice.Clear(Color.Black);

                        // The shared counters are zeroed before rendering, so after rendering they
                        // hold values from this frame only.
                        GameObject.mVerticiesRendered = 0;
                        ParticleOld.mParticlesRendered = 0;
                        // Draw the current screen
                        if (mCurrentScreen != null)
                        {
                            // BeginRender, Render and EndRender always run in this order.
                            mCurrentScreen.BeginRender();
                            mCurrentScreen.Render();
                            mCurrentScreen.EndRender();
                        }

                        numFrames += 1;
                        if (ParticleOld.mParticlesRendered > 0)
                        {
                            sumParticles += ParticleOld.mParticlesRendered;
                        }
                        if (GameObject.mVerticiesRendered > 0)
                        {
                            sumVerts += GameObject.mVerticiesRendered;
                        }

                        avgParticles = (float)sumParticles / numFrames;
                        avgVerts = (float)sumVerts / numFrames;

                        base.Draw(gameTime);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the back buffer size for the mode being entered before toggling: the preferred
        /// window size when leaving full screen, and the adapter's current display mode when
        /// entering it.
        /// </summary>
        private void ToggleFullScreen()
        {

            PresentationParameters pp;
            pp = GameCore.mGraphics.GraphicsDevice.PresentationParameters;

            if (pp.IsFullScreen == true)
            {
                GameCore.mGraphics.PreferredBackBufferWidth = mPreferredWindowWidth;
                GameCore.mGraphics.PreferredBackBufferHeight = mPreferredWindowHeight;
            }
            else
            {
                GraphicsAdapter adapter = GameCore.mGraphics.GraphicsDevice.CreationParameters.Adapter;

                GameCore.mGraphics.PreferredBackBufferWidth = adapter.CurrentDisplayMode.Width;
                GameCore.mGraphics.PreferredBackBufferHeight = adapter.CurrentDisplayMode.Height;
            }

            GameCore.mGraphics.ToggleFullScreen();
        }

        /// <summary>
        /// Resets the outgoing screen's mNextState to None before deactivating it, so a switch it
        /// held is not seen again when that screen becomes current later. A null newScreen leaves
        /// no current screen.
        /// </summary>
        public void SetCurrentScreen(Screen newScreen)
        {
            // Tell I'm leaving, if applicable
            if (mCurrentScreen != null)
            {
                mCurrentScreen.mNextState = GameStateSwitch.None;
                mCurrentScreen.Deactive();
            }

            // Set the new current screen; tell it it's being activated, and open it.
            mCurrentScreen = newScreen;

            if (mCurrentScreen != null)
            {
                mCurrentScreen.Activate();
                mCurrentScreen.Open();
            }
        }

        public void ProcessMouse(MouseEvent mouseEvent, MouseButtons mouseButton)
        {
            if (mCurrentScreen != null)
            {
                mCurrentScreen.ProcessMouse(mouseEvent, mouseButton);
            }
        }

        /// <summary>
        /// Alt+Enter on key down toggles full screen and is not forwarded. While
        /// bJustWentFullScreen is set, Alt+Enter falls through and reaches the screen like any
        /// other key.
        /// </summary>
        public void ProcessKeyboard(KeyboardEvent keyboardEvent, Keys key)
        {
            if (SensorXNAKeyboard.IsAltDown)
            {
                if (keyboardEvent == KeyboardEvent.KeyDown)
                {
                    if (key == Keys.Enter)
                    {
                        if (!bJustWentFullScreen)
                        {
                            ToggleFullScreen();
                            bJustWentFullScreen = true;
                            return;
                        }
                    }
                }
            }

            // Send keyboard events to our active screen if there is one
            if (mCurrentScreen != null)
            {
                mCurrentScreen.ProcessKeyboard(keyboardEvent, key);
            }
        }
    }
}
