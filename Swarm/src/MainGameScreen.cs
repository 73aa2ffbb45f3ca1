/*
 * Builds the in-game screen on a 1280x720 layout and wires it to the shared game state in
 * GameGlobals.Globals. The constructor creates player one, the health, energy and boss tracking
 * bars, the shield object, the enemy and projectile managers and both players' radial menus. It
 * then assembles three GUI trees under the HUD frame: the HUD labels, a pause frame, and a
 * game-over frame with high-score name entry. Each child of the pause and game-over frames, and
 * each non-frame HUD child, gets its own fader, collected into per-menu lists. Last, it subscribes
 * to the wave-ended and gamepad-disconnect events; the disconnect handler shows a prompt naming
 * the affected player and pauses.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LorlaRix;
using LorlaRix.GUI;
using LorlaRix.Sensor;
using Microsoft.Xna.Framework.Storage;
using SwarmClasses;
using LorlaRix.Graphics;
using GameGlobals;

namespace Swarm
{
    public partial class MainGameScreen : Screen
    {
        /// <summary>
        /// Read-only view of the screen's game state, which starts at GameState.None until
        /// something in the class changes it.
        /// </summary>
        public GameState CurrentScreenGameState { get { return mCurrentScreenGameState; } }
        protected GameState mCurrentScreenGameState = GameState.None;

        Boolean bDisplayTowerStatus = true;
        private Boolean bStartedInTrialMode = false;
        private Boolean bHighScoresSaveNeeded = false;

        private GamerProfile[] mGamerProfileByIndex = new GamerProfile[4];

        GameObject mBridge;
        private Texture2D mSkyPic;

        private RadialMenu mTier1RadialMenu, mTier2RadialMenu;
        private RadialMenu mTier1RadialMenu2, mTier2RadialMenu2;

        PopUpTipManager mPopUpTipManager;

        ParticleSystem mPlayer1LeechParticleSystem, mPlayer1RepairParticleSystem;
        ParticleSystem mPlayer2LeechParticleSystem, mPlayer2RepairParticleSystem;

        const float fFeedBackTextMinX = 190f, fFeedBackTextMaxX = 1090.0f;

        /// <summary>
        /// Player one's feedback message: text, colour, position, fade alpha and how long it has
        /// been shown. Player two's set below mirrors it field for field.
        /// </summary>
        String mPlayer1FeedbackText = "";
        Color mPlayer1FeedBackTextColor = Color.Red;
        Vector2 mPlayer1FeedBackTextLocation = Vector2.Zero;
        float mPlayer1FeedBackTextAlpha;
        float mPlayer1FeedBackTextTimeDisplayed;

        String mPlayer2FeedbackText = "";
        Color mPlayer2FeedBackTextColor = Color.Red;
        Vector2 mPlayer2FeedBackTextLocation = Vector2.Zero;
        float mPlayer2FeedBackTextAlpha;
        float mPlayer2FeedBackTextTimeDisplayed;

        List<Line> mFrameTestLines;

        float mPixelFrameTop;
        float mPixelFrameLeft;
        float mPixelFrameRight;
        float mPixelFrameBottom;

        Vector3 WorldBoundsTopLeft;
        Vector3 WorldBoundsBottomRight;
        Boolean bDrawBounds = false;

        TrackingBar mPlayerHealthTrackingBar, mPlayer2HealthTrackingBar, mBossHealthTrackingBar;
        TrackingBar mPlayerEnergyTrackingBar, mPlayer2EnergyTrackingBar;

        int nScoreLabelTargetX;
        int nEnemiesLabelTargetX;
        int nScoreLabelStartX;
        int nEnemiesLabelStartX;

        EdgeDetectPostProcess mEdgeDetectPP;
        BoxBlurPostProcess mBoxBlurPP;

        Boolean bProfileBeingRetrieved;
        Boolean bMusicStartRequested;
        Boolean bControlPopUpActive;

        PopUpTip mPopUpTip = new PopUpTip();
        PopUpPrompt mUnlockRestartPopUp = new PopUpPrompt();
        PopUpPrompt mControllerDisconnectPrompt = new PopUpPrompt();

        #region GUIControls
        // The HUD.
        Frame mHUD = new Frame(0, 0, 1280, 720);

        /// <summary>
        /// Spans the whole 1280x720 screen rather than a small HUD slot, so the countdown text is
        /// laid out against the full screen.
        /// </summary>
        Label mLblCountDown = new Label(0, 0, 1280, 720);
        Label mLblScore = new Label(496, 51, 300, 50);
        Label mLblScoreTitle = new Label(496, 31, 300, 25);
        Label mLblResources = new Label(52, 51, 200, 50);
        Label mLblResourcesTitle = new Label(52, 31, 200, 25);
        Label mLblResources2 = new Label(1025, 51, 200, 50);
        Label mLblResourcesTitle2 = new Label(1025, 31, 200, 25);
        /// <summary>
        /// Same rectangle as mLblResources2 (1025, 51, 200x50), as is mEnemiesTitle with
        /// mLblResourcesTitle2. Of each pair, only the enemies label is added to the HUD in the
        /// constructor.
        /// </summary>
        Label mLblEnemies = new Label(1025, 51, 200, 50);
        Label mLblEnemiesTitle = new Label(1025, 31, 200, 25);
        Label mLblSpecial = new Label(58, 426, 48, 48);
        Label mLblSpecialText = new Label(58, 462, 48, 48);
        Label mLblGamerIcon = new Label(58, 150, 48, 48);

        /// <summary>
        /// Player two's special and gamer-icon labels mirror player one's at x 1173 instead of 58.
        /// The constructor styles them but does not add them to the HUD.
        /// </summary>
        Label mLblSpecial2 = new Label(1173, 426, 48, 48);
        Label mLblSpecial2Text = new Label(1173, 462, 48, 48);
        Label mLblGamerIcon2 = new Label(1173, 150, 48, 48);

        /// <summary>
        /// Alpha values of 75 match the 75 alpha byte given to the special labels' colours in the
        /// constructor.
        /// </summary>
        float mSpecialLabelTargetAlpha = 75f;
        float mSpecialLabelCurrentAlpha = 75f;
        float mSpecialLabelTargetAlpha2 = 75f;
        float mSpecialLabelCurrentAlpha2 = 75f;

        /// <summary>
        /// Both labels span the full 1280 width and start hidden. Their faders are resizing faders
        /// set up in the constructor's HUD loop.
        /// </summary>
        Label mLblWaveNumber = new Label(0, 170, 1280, 100);
        Label mLblStartsIn = new Label(0, 200, 1280, 100);
        List<ControlFader> mHUDFaders = new List<ControlFader>();

        // The Pause Menu.
        public Frame mFrmPauseFrame = new Frame(240, 90, 800, 540);
        public Label mLblGamePaused = new Label(0, 5, 800, 50);
        public Control mCtrlControlLayout = new Control(0, 45, 800, 440);
        public Control mCtrlPause_MenuButton = new Control(95, 480, 64, 64);
        public Control mCtrlPause_ResumeButton = new Control(450, 480, 64, 64);
        /// <summary>
        /// Each pause caption sits 80 pixels right of its 64-pixel button (95 + 80 = 175, 450 + 80
        /// = 530), leaving a 16-pixel gap.
        /// </summary>
        public Label mLblPause_MainMenu = new Label(95 + 80, 480, 200, 64);
        public Label mLblPause_ResumeGame = new Label(450 + 80, 480, 200,64);
        public Label mLblPause_Back = new Label(95, 455, 64, 64);
        public Label mLblPause_Start = new Label(450, 455, 64, 64);
        List<ControlFader> mPauseFaders = new List<ControlFader>();

        // The Game Over Menu.
        public Frame mFrmGameOverFrame = new Frame(300, 250, 680, 240);
        public Label mLblGameOver = new Label(0, 10, 680, 50);
        public Control mCtrlGameOver_MenuButton = new Control(21, 180, 64, 64);
        public Control mCtrlGameOver_RestartButton = new Control(375, 180, 64, 64);
        /// <summary>
        /// Follows the same 80-pixel offset as the pause menu: 21 + 80 = 101 and 375 + 80 = 455.
        /// </summary>
        public Label mLblGameOver_MainMenu = new Label(101, 180, 200, 64);
        public Label mLblGameOver_RestartGame = new Label(455, 180, 200, 64);
        public Label mLblGameOver_Back = new Label(21, 155, 64, 64);
        public Label mLblGameOver_Start = new Label(375, 155, 64, 64);

        //GUI name entry for high score.
        public Label mLblHighScoreAchievement = new Label(0, 55, 680, 50);
        /// <summary>
        /// The high-score rows stack 20 pixels apart (55, 75, 95, 115) inside the 680-wide
        /// game-over frame. The rank, name box and score share the y 115 row.
        /// </summary>
        public Label mLblHighScoreEnterName = new Label(0, 75, 680, 50);
        public Label mLblTryAgain = new Label(0, 95, 680, 50);
        public Label mLblHighScoreRank = new Label(50, 115, 50, 50);
        public TextBox mTxtHighScoreName = new TextBox(0, 115, 680, 50);
        public Label mLblHighScoreScore = new Label(560, 115, 50, 50);
        /// <summary>
        /// The four name-entry buttons share y 186, and each caption label sits 43 to 47 pixels to
        /// the right of its 40-pixel button.
        /// </summary>
        public Control mCtrlChangeLetterButton = new Control(10, 186, 40, 40);
        public Control mCtrlAcceptLetterButton = new Control(170, 186, 40, 40);
        public Control mCtrlBackspaceButton = new Control(326, 186, 40, 40);
        public Control mCtrlAcceptNameButton = new Control(530, 186, 40, 40);
        public Label mLblChangeLetter = new Label(57, 186, 40, 40);
        public Label mLblAcceptLetter = new Label(213, 186, 40, 40);
        public Label mLblBackspace = new Label(371, 186, 40, 40);
        public Label mLblAcceptName = new Label(577, 186, 40, 40);
        List<ControlFader> mGameOverFaders = new List<ControlFader>();
        #endregion

        Texture2D[] mSpecialIconTextures = new Texture2D[3];

        Texture2D mSpecialShieldTexture;
        ShockwavePostProcess mShockwavePostProcess;
        RenderTarget2D mShockwaveDrawBuffer;

        float mTimeSinceNewGameStarted = 0;
        float fTimeSincePlayer2Spawned = 0;

        /// <summary>
        /// The screen covers 0,0 to 1280x720. Towers and factories are set up before anything else,
        /// and the global player one is replaced every time a screen is constructed.
        /// </summary>
        public MainGameScreen(Game game)
            : base(0, 0, 1280, 720, game, null)
        {
            SetupTowersAndFactories();

            mBridge = new GameObject();

            // Player one takes its controller index from Globals.mPlayer1Index and starts at the
            // world origin.
            GameGlobals.Globals.mPlayer = new Player(GameGlobals.Globals.mPlayer1Index);
            GameGlobals.Globals.mPlayer.mPosition = new Vector3(0,0,0);

            // The bar is 225x22 at (57, 426). A rotation of -0.5π is a quarter turn, so the bar is
            // drawn upright rather than horizontal.
            mPlayerHealthTrackingBar = new TrackingBar(new Point(57, 426), new Point(225, 22));
            mPlayerHealthTrackingBar.mRotation = MathHelper.Pi * (-.5f);
            mPlayerHealthTrackingBar.Max = GameGlobals.Globals.mPlayer.mMaxHealth;
            mPlayerHealthTrackingBar.Current = GameGlobals.Globals.mPlayer.Health;

            // Adding the "Energy Bar" beside the "Health Bar" for player 1.
            mPlayerEnergyTrackingBar = new TrackingBar(new Point(57 + 27, 426), new Point(225, 22));
            mPlayerEnergyTrackingBar.mRotation = MathHelper.Pi * (-.5f);
            mPlayerEnergyTrackingBar.Max = Settings.PlayerMaxEnergy;
            mPlayerEnergyTrackingBar.Current = GameGlobals.Globals.mPlayer.mEnergy;
            // Setting the colors to orange.
            mPlayerEnergyTrackingBar.mCriticalColor = Color.Orange;
            mPlayerEnergyTrackingBar.mHealthyColor = Color.Orange;
            mPlayerEnergyTrackingBar.mWarningColor = Color.Orange;

            mPlayer2HealthTrackingBar = new TrackingBar(new Point(1172 , 426), new Point(225, 22));
            mPlayer2HealthTrackingBar.mRotation = MathHelper.Pi * (-.5f);
            // Player two's bars are seeded from player one's values, because these lines read
            // GameGlobals.Globals.mPlayer.
            mPlayer2HealthTrackingBar.Max = GameGlobals.Globals.mPlayer.mMaxHealth;
            mPlayer2HealthTrackingBar.Current = GameGlobals.Globals.mPlayer.Health;
            
            // Adding the "Energy Bar" beside the "Health Bar" for player 2.
            mPlayer2EnergyTrackingBar = new TrackingBar(new Point(1172 + 27, 426), new Point(225, 22));
            mPlayer2EnergyTrackingBar.mRotation = MathHelper.Pi * (-.5f);
            mPlayer2EnergyTrackingBar.Max = Settings.PlayerMaxEnergy;
            mPlayer2EnergyTrackingBar.Current = GameGlobals.Globals.mPlayer.mEnergy;
            // Setting the colors to orange.
            mPlayer2EnergyTrackingBar.mCriticalColor = Color.Orange;
            mPlayer2EnergyTrackingBar.mHealthyColor = Color.Orange;
            mPlayer2EnergyTrackingBar.mWarningColor = Color.Orange;

            // Centres a 250-wide bar with a 5-pixel nudge to the right. With a drawing width of
            // 1280: 640 - 125 + 5 = 520, at y 125.
            mBossHealthTrackingBar = new TrackingBar(new Point((GameCore.mFixedDrawingWidth / 2) - (250 / 2) + 5, 125), new Point(250, 25));
            // The chained assignment sets all three colour states to red, so the boss bar never
            // changes colour.
            mBossHealthTrackingBar.mCriticalColor = mBossHealthTrackingBar.mHealthyColor = mBossHealthTrackingBar.mWarningColor = Color.Red;

            // The global shield object is neither damageable nor collideable. It is placed at Y
            // -721 with a bounding radius of 150 percent.
            GameGlobals.Globals.mSpecialShieldObject = new Damageable();
            GameGlobals.Globals.mSpecialShieldObject.bIsDamageable = false;
            GameGlobals.Globals.mSpecialShieldObject.bIsCollideable = false;
            GameGlobals.Globals.mSpecialShieldObject.mPosition.Y = -721;
            GameGlobals.Globals.mSpecialShieldObject.ObjectBoundingRadiusPercentage = 150f;

            EnemyManager.Init();

            ProjectileManager.Init();
            SetupRadialMenus();
            SetupRadialMenusForPlayer2();

            #region GUIControlSetup
            // Only the player-one and shared labels are attached to the HUD here. The second
            // player's resources, special and gamer-icon labels are configured but not attached.
            mHUD.AddChildControl(mLblCountDown);
            mHUD.AddChildControl(mLblEnemies);
            mHUD.AddChildControl(mLblResources);
            mHUD.AddChildControl(mLblScore);

            mLblEnemiesTitle.Text = "Enemies";
            mLblEnemiesTitle.TextScale = 0.6f;
            mHUD.AddChildControl(mLblEnemiesTitle);

            mLblResourcesTitle.Text = "Resources";
            mLblResourcesTitle.TextScale = 0.6f;
            mHUD.AddChildControl(mLblResourcesTitle);

            mLblResourcesTitle2.Text = "Resources";
            mLblResourcesTitle2.TextScale = 0.6f;

            mLblScoreTitle.Text = "Score";
            mLblScoreTitle.TextScale = 0.6f;
            mHUD.AddChildControl(mLblScoreTitle);

            mLblStartsIn.Text = "Starts In";
            mLblStartsIn.IsVisible = false;
            mLblWaveNumber.IsVisible = false;

            mHUD.AddChildControl(mLblStartsIn);
            mHUD.AddChildControl(mLblWaveNumber);

            mLblSpecialText.TextScale = 0.5f;
            // The chained assignment gives the special text and the special icon background the
            // same translucent white, alpha 75 of 255.
            mLblSpecialText.ForeColor = mLblSpecial.BackColor = new Color((byte)255, (byte)255, (byte)255, (byte)75);

            mHUD.AddChildControl(mLblSpecial);
            mHUD.AddChildControl(mLblSpecialText);

            // The gamer icon is nearly opaque (alpha 230) but starts hidden.
            mLblGamerIcon.BackColor = new Color((byte)255, (byte)255, (byte)255, (byte)230);
            mLblGamerIcon.IsVisible = false;
            mHUD.AddChildControl(mLblGamerIcon);

            mLblSpecial2Text.TextScale = 0.5f;
            mLblSpecial2Text.ForeColor = mLblSpecial2.BackColor = new Color((byte)255, (byte)255, (byte)255, (byte)75);

            mLblGamerIcon2.BackColor = new Color((byte)255, (byte)255, (byte)255, (byte)230);
            mLblGamerIcon2.IsVisible = false;

            mFrmPauseFrame.BackColor = Color.White;
            mCtrlControlLayout.BackColor = Color.White;
            mFrmPauseFrame.AddChildControl(mCtrlControlLayout);

            mLblGamePaused.Text = "Game Paused";
            mLblGamePaused.TextScale = 1.25f;
            mFrmPauseFrame.AddChildControl(mLblGamePaused);

            mCtrlPause_MenuButton.BackColor = Color.White;
            mFrmPauseFrame.AddChildControl(mCtrlPause_MenuButton);

            mCtrlPause_ResumeButton.BackColor = Color.White;
            mFrmPauseFrame.AddChildControl(mCtrlPause_ResumeButton);

            mLblPause_Back.Text = "Back";
            mLblPause_Back.TextScale = 0.4f;
            mFrmPauseFrame.AddChildControl(mLblPause_Back);

            mLblPause_Start.Text = "Start";
            mLblPause_Start.TextScale = 0.4f;
            mFrmPauseFrame.AddChildControl(mLblPause_Start);

            mLblPause_MainMenu.Text = "Main Menu";
            mLblPause_MainMenu.TextAlign = TextAlign.Left;
            mFrmPauseFrame.AddChildControl(mLblPause_MainMenu);

            mLblPause_ResumeGame.Text = "Resume";
            mLblPause_ResumeGame.TextAlign = TextAlign.Left;
            mFrmPauseFrame.AddChildControl(mLblPause_ResumeGame);

            // The pause frame becomes a HUD child. Because it is a Frame, the HUD fader loop below
            // skips it and keeps the fader assigned to it further down.
            mHUD.AddChildControl(mFrmPauseFrame);

            mLblGameOver.Text = "Game Over";
            mLblGameOver.TextScale = 1.25f;
            mFrmGameOverFrame.AddChildControl(mLblGameOver);

            mCtrlGameOver_MenuButton.BackColor = Color.White;
            mFrmGameOverFrame.AddChildControl(mCtrlGameOver_MenuButton);

            mCtrlGameOver_RestartButton.BackColor = Color.White;
            mFrmGameOverFrame.AddChildControl(mCtrlGameOver_RestartButton);
 
            mLblHighScoreAchievement.Text = "You achieved a new High Score!";
            mLblHighScoreAchievement.TextScale = 0.7f;
            mFrmGameOverFrame.AddChildControl(mLblHighScoreAchievement);

            mLblHighScoreEnterName.Text = "Please enter your name...";
            mLblHighScoreEnterName.TextScale = 0.7f;
            mFrmGameOverFrame.AddChildControl(mLblHighScoreEnterName);

            mLblTryAgain.Text = "Try Again";
            mFrmGameOverFrame.AddChildControl(mLblTryAgain);

            mLblGameOver_Back.Text = "Back";
            mLblGameOver_Back.TextScale = 0.4f;
            mFrmGameOverFrame.AddChildControl(mLblGameOver_Back);

            mLblGameOver_Start.Text = "Start";
            mLblGameOver_Start.TextScale = 0.4f;
            mFrmGameOverFrame.AddChildControl(mLblGameOver_Start);

            mLblGameOver_MainMenu.Text = "Main Menu";
            mLblGameOver_MainMenu.TextAlign = TextAlign.Left;
            mFrmGameOverFrame.AddChildControl(mLblGameOver_MainMenu);

            mLblGameOver_RestartGame.Text = "Restart";
            mLblGameOver_RestartGame.TextAlign = TextAlign.Left;
            mFrmGameOverFrame.AddChildControl(mLblGameOver_RestartGame);

            // Add region to GameOverFrame for High Score
            mCtrlAcceptLetterButton.BackColor = Color.White;
            mFrmGameOverFrame.AddChildControl(mCtrlAcceptLetterButton);

            mCtrlAcceptNameButton.BackColor = Color.White;
            mFrmGameOverFrame.AddChildControl(mCtrlAcceptNameButton);

            mCtrlBackspaceButton.BackColor = Color.White;
            mFrmGameOverFrame.AddChildControl(mCtrlBackspaceButton);

            mCtrlChangeLetterButton.BackColor = Color.White;
            mFrmGameOverFrame.AddChildControl(mCtrlChangeLetterButton);

            mLblAcceptLetter.Text = "Select";
            mLblAcceptLetter.TextAlign = TextAlign.Left;
            mLblAcceptLetter.TextScale = 0.55f;
            mFrmGameOverFrame.AddChildControl(mLblAcceptLetter);

            mLblAcceptName.Text = "Accept";
            mLblAcceptName.TextAlign = TextAlign.Left;
            mLblAcceptName.TextScale = 0.55f;
            mFrmGameOverFrame.AddChildControl(mLblAcceptName);

            mLblBackspace.Text = "Backspace";
            mLblBackspace.TextAlign = TextAlign.Left;
            mLblBackspace.TextScale = 0.55f;
            mFrmGameOverFrame.AddChildControl(mLblBackspace);

            mLblChangeLetter.Text = "Change";
            mLblChangeLetter.TextAlign = TextAlign.Left;
            mLblChangeLetter.TextScale = 0.55f;
            mFrmGameOverFrame.AddChildControl(mLblChangeLetter);

            mFrmGameOverFrame.AddChildControl(mLblHighScoreRank);
            // Caps the high-score name at 10 characters.
            mTxtHighScoreName.MaxChars = 10;
            mFrmGameOverFrame.AddChildControl(mTxtHighScoreName);
            mFrmGameOverFrame.AddChildControl(mLblHighScoreScore);

            mFrmGameOverFrame.BackColor = Color.White;
            // The game-over frame is also a HUD child, so both menus are drawn and animated as
            // part of the HUD tree.
            mHUD.AddChildControl(mFrmGameOverFrame);

            // The pause frame and each of its children get their own 0.1 fader, all gathered in
            // mPauseFaders so the menu can be faded as a group. This loop runs after every child
            // is added; a child added later would get no fader.
            mFrmPauseFrame.ControlAnimator = new ControlFader(0.1f);
            mPauseFaders.Add((ControlFader)mFrmPauseFrame.ControlAnimator);
            for (int i = 0; i < mFrmPauseFrame.Controls.Count; i++)
            {
                Control lControl = mFrmPauseFrame.Controls[i];
                ControlFader lControlFader = new ControlFader(0.1f);
                mPauseFaders.Add(lControlFader);
                lControl.ControlAnimator = lControlFader;
            }

            // Same scheme for the game-over frame and its children, using a slower 0.5 fader
            // collected in mGameOverFaders.
            mFrmGameOverFrame.ControlAnimator = new ControlFader(0.5f);
            mGameOverFaders.Add((ControlFader)mFrmGameOverFrame.ControlAnimator);
            for (int i = 0; i < mFrmGameOverFrame.Controls.Count; i++)
            {
                Control lControl = mFrmGameOverFrame.Controls[i];
                ControlFader lControlFader = new ControlFader(0.5f);
                mGameOverFaders.Add(lControlFader);
                lControl.ControlAnimator = lControlFader;
            }

            // Gives each HUD child a fader. The countdown's resizing fader (0.5, 2, 6) is also
            // stored in Globals.mCountDownResizingFader so it can be reached from outside this
            // screen. Wave number and "Starts In" get their own resizing parameters, and every
            // other plain control gets ControlFader(1f). Frames are skipped so their menu faders
            // assigned above are not overwritten.
            for (int i = 0; i < mHUD.Controls.Count; i++)
            {
                Control lControl = mHUD.Controls[i];
                ControlFader lControlFader;
                if (lControl == mLblCountDown)
                {
                    GameGlobals.Globals.mCountDownResizingFader = new ControlResizingFader(0.5f, 2f, 6f);
                    lControlFader = GameGlobals.Globals.mCountDownResizingFader;
                }
                else if (lControl == mLblWaveNumber)
                    lControlFader = new ControlResizingFader(0.5f, 1f, 4f);
                else if (lControl == mLblStartsIn)
                    lControlFader = new ControlResizingFader(0.5f, 0.5f, 3f);
                else if (lControl is Frame)
                    continue;
                else
                    lControlFader = new ControlFader(1f);

                mHUDFaders.Add(lControlFader);
                lControl.ControlAnimator = lControlFader;
            }
            #endregion

            // The pop-up tip manager receives the shared mPopUpTip instance and this screen.
            mPopUpTipManager = new PopUpTipManager(mPopUpTip, this);

            TowerRank.InitializeTowerRanks();

            // Hook up event handlers.
            EnemyManager.WaveEndedEvent += new WaveEndedEventHandler(WaveEnded);

            SensorXNAGamePad.GamePadDisconnectedEvent += new GamePadDisconnectedEventHandler(SensorXNAGamePad_GamePadDisconnectedEvent);
        }

        /// <summary>
        /// Does nothing while the pop-up tip or the unlock-restart prompt is visible. Otherwise it
        /// compares the disconnected index with player one, then player two, and returns without
        /// pausing for an index that belongs to neither. On a match it shows the prompt naming that
        /// player and then pauses.
        /// </summary>
        void SensorXNAGamePad_GamePadDisconnectedEvent(PlayerIndex ePlayerIndex)
        {
            if (mPopUpTip.Visible || mUnlockRestartPopUp.Visible)
                return;

            if (GameGlobals.Globals.mPlayer != null && ePlayerIndex == GameGlobals.Globals.mPlayer.mPlayerIndex)
                mControllerDisconnectPrompt.Show("Controller Disconnect", "A controller disconnect was detected on Player One's Controller.  Please check connection and/or battery life.", "\u007F Resume");
            else if (GameGlobals.Globals.mPlayer2 != null && ePlayerIndex == GameGlobals.Globals.mPlayer2.mPlayerIndex)
                mControllerDisconnectPrompt.Show("Controller Disconnect", "A controller disconnect was detected on Player Two's Controller.  Please check connection and/or battery life.", "\u007F Resume");
            else
                return;
            
            Pause(false);
        }
    }
}
