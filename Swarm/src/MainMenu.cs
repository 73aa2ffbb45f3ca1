/*
 * Runs the game's front-end menu as a single screen that owns seven full-screen frames: join,
 * main, high scores, options, how-to-play, credits and unlock. Only one frame is active at a time.
 * The constructor lays out each frame and routes every button's events to ProcessControlEvent.
 * That handler either closes the screen with a next game state or names a frame in mNextFrame.
 * Update fades the active frame out, swaps in the pending frame and fades it in, then polls the
 * gamepad for picking the controlling pad, paging the help images, the trial quit countdown and
 * copying volume sliders into the shared game config. Render draws only the active frame, the
 * unlock-frame hints and the overlay prompts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using LorlaRix;
using LorlaRix.GUI;
using LorlaRix.Sensor;
using SwarmClasses;
using GameGlobals;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

namespace Swarm
{
	/// <summary>
	/// Frame changes happen in two phases. Event handlers and input polling only set mNextFrame,
	/// and the actual swap happens later inside Update once the fade-out has finished, so a frame
	/// never changes in the middle of an event.
	/// </summary>
	public class MainMenu : Screen
	{
		/// <summary>
		/// Each Setup method loads textures through GameCore.mContent, so the shared content
		/// manager must exist before this menu is constructed. SetupJoinFrame sets mActiveFrame to
		/// the join frame, which makes it the starting frame; Render and Update dereference
		/// mActiveFrame, so that call has to stay.
		/// </summary>
		public MainMenu (Game game)
			: base(0, 0, 1280, 720, game, null)
		{
            
            SetupJoinFrame();
            SetupMainFrame();
            SetupHighScoresFrame();
            SetupOptionsFrame();
            SetupHowToPlayFrame();
            SetupCreditsFrame();
            SetupUnlockFrame();
		}
		
        public bool bPlayer1Joined;
        /// <summary>
        /// Loaded in LoadContent. Render uses it only while the unlock frame is active, to draw the
        /// hint text below the unlock graphic.
        /// </summary>
        public SpriteFont mHelpFont;
        /// <summary>
        /// Seconds left before the unlock frame quits the game on its own. While it is above zero,
        /// the unlock frame is in quit-countdown mode, which changes both its input handling in
        /// Update and its hint text in Render. It starts at zero and is set only by the trial Quit
        /// path.
        /// </summary>
        private float m_fTrialExitCountDown;
       
        /// <summary>
        /// The one frame that is drawn and receives input. Update reads Controls[0].Opacity as the
        /// opacity of the whole frame, so any frame assigned here needs at least one child control.
        /// </summary>
        private Frame mActiveFrame;
        /// <summary>
        /// Frame waiting to become active; null means no transition is in progress. While it is
        /// set, Update fades the active frame out and then makes this frame active.
        /// </summary>
        private Frame mNextFrame;

        #region JoinFrame Members
        public Frame mFrmJoin = new Frame(5, 5, 1270, 710);
        public Label mLblJoinPrompt = new Label(585, 330, 100, 50);
        #endregion

        #region MainFrame Members
        /// <summary>
        /// Purchase-failure dialog. While it is visible, the unlock frame's input branch in Update
        /// is skipped, which also pauses the quit countdown.
        /// </summary>
        public PopUpPrompt mCannotBuyPrompt = new PopUpPrompt();

        public Frame mFrmMain = new Frame(5, 5, 1270, 710);
        public Label mLblMainTitle = new Label(235, 50, 800, 150);
        public Button mBtnResumeGame = new Button(435, 225, 400, 50);
        public Button mBtnNewGame = new Button(435, 275, 400, 50);
        public Button mBtnHighScores = new Button(435, 325, 400, 50);
        public Button mBtnOptions = new Button(435, 375, 400, 50);
        public Button mBtnHowToPlay = new Button(435, 425, 400, 50);
        public Button mBtnCredits = new Button(435, 475, 400, 50);
        /// <summary>
        /// Unlock and Quit start at the same rectangle (y 525). In trial mode SetupMainFrame moves
        /// Quit down to 575 so that Unlock takes Quit's slot. Update moves Quit back up and removes
        /// Unlock once the trial ends.
        /// </summary>
        public Button mBtnUnlock = new Button(435, 525, 400, 50);
        public Button mBtnQuit = new Button(435, 525, 400, 50);
        #endregion

        #region HighScoresFrame Members
        public Frame mFrmHighScores = new Frame(5, 5, 1270, 710);
        public Label mLblHighScoresTitle = new Label(510, 160, 250, 50);

        public Button mBtnHighScoresBack = new Button(435, 630, 400, 50);

        /// <summary>
        /// The three arrays are index-aligned, one entry per table row, and stay null until
        /// SetupHighScoresFrame fills them with ten labels each.
        /// </summary>
        public Label[] mLblNames = new Label[10];
        public Label[] mLblRanks = new Label[10];
        public Label[] mLblScores = new Label[10];
        #endregion

        #region OptionsFrame Members
        public Frame mFrmOptions = new Frame(5, 5, 1270, 710);
        public Label mLblOptionsTitle = new Label(510, 50, 250, 50);

        public Label mLblOptionsSoundLabel = new Label(510, 240, 240, 50);

        public TrackBar mTrkOptionsSoundVolume = new TrackBar(385, 290, 500, 50);
        /// <summary>
        /// Each percentage label has the same bounds as its slider, so its text sits over the bar.
        /// The text stays empty until the Options click or a focused slider writes it.
        /// </summary>
        public Label mLblOptionsSoundPercentage = new Label(385, 290, 500, 50);
        public Label mLblOptionsMusicLabel = new Label(510, 390, 250, 50);
        public TrackBar mTrkOptionsMusicVolume = new TrackBar(385, 440, 500, 50);
        public Label mLblOptionsMusicPercentage = new Label(385, 440, 500, 50);

        public Button mBtnOptionsBack = new Button(435, 630, 400, 50);
        #endregion

        #region HowToPlayFrame Members
        public Frame mFrmHowToPlay = new Frame(5, 5, 1270, 710);
        public Label mLblHowToPlayTitle = new Label(510, 50, 250, 50);

        public Control mCtrlHowToPlayGeneral = new Control(235, 160, 800, 440);
        public Control mCtrlHowToPlayPlayer = new Control(235, 160, 800, 440);
        public Control mCtrlHowToPlayTowers = new Control(235, 160, 800, 440);
        public Control mCtrlHowToPlayControlLayout = new Control(235, 160, 800, 440);

        /// <summary>
        /// Arrow images beside the how-to-play page. They are decoration only; paging is done by
        /// gamepad polling in Update.
        /// </summary>
        public Control mCtrlHowToPlayerLeft = new Control(133, 307, 64, 64);
        public Control mCtrlHowToPlayerRight = new Control(1073, 307, 64, 64);

        public Button mBtnHowToPlayBack = new Button(435, 630, 400, 50);

        /// <summary>
        /// Ordered help pages. Exactly one of them is visible at a time, and Update's paging loop
        /// relies on that to find the current page.
        /// </summary>
        public List<Control> mHowToPlayDesciptionControls = new List<Control>();
        #endregion

        #region CreditsFrame Members
        public Frame mFrmCredits = new Frame(5, 5, 1270, 710);
        public Label mLblCreditsTitle = new Label(510, 50, 250, 50);
        public Control mCtrlCreditsGraphic = new Control(235, 160, 800, 440);

        public Button mBtnCreditsBack = new Button(435, 630, 400, 50);
        #endregion

        #region UnlockFrame Members
        public Frame mFrmUnlock = new Frame(5, 5, 1270, 710);
        public Label mLblUnlockTitle = new Label(510, 50, 250, 50);
        public Control mCtrlUnlockGraphic = new Control(235, 160, 800, 440);
        #endregion
		
		#region JoinFrame Setup

		public void SetupJoinFrame()
		{
			// Setting this here is what makes the join frame the first frame shown.
			mActiveFrame = mFrmJoin;

            mFrmJoin.BackColor = Color.White;

            // The label is hooked to ProcessControlEvent only so it gets the shared enter and
            // click sounds; the handler has no branch for it. Leaving the join frame is handled by
            // gamepad polling in Update.
            mLblJoinPrompt.Text = "Press \u007F to Start";
            mLblJoinPrompt.ForeColor = Color.White;
            mLblJoinPrompt.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mLblJoinPrompt.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);

            mFrmJoin.AddChildControl(mLblJoinPrompt);

		}

        #endregion

        #region MainFrame Setup

        public void SetupMainFrame()
        {
            mFrmMain.BackColor = Color.White;
            
            // Every menu button uses the same style: grey text that turns white on hover and red
            // while pressed, and a backing that is half-transparent white (alpha 128) and turns
            // opaque on hover.
            mBtnResumeGame.Text = "Resume Game";
            mBtnResumeGame.ForeColor = Color.Gray;
            mBtnResumeGame.MouseOverForeColor = Color.White;
            mBtnResumeGame.MouseDownForeColor = new Color(255, 0, 0);
            mBtnResumeGame.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnResumeGame.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnResumeGame.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnResumeGame.BackColor = new Color(255, 255, 255, 128);
            mBtnResumeGame.MouseOverBackColor = new Color(255, 255, 255);
            mBtnResumeGame.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");

            mFrmMain.AddChildControl(mBtnResumeGame);
            // Added to the frame but hidden. Update gives it focus only when it is visible.
            mBtnResumeGame.Hide();

            mBtnNewGame.Text = "New Game";
            mBtnNewGame.ForeColor = Color.Gray;
            mBtnNewGame.MouseOverForeColor = Color.White;
            mBtnNewGame.MouseDownForeColor = new Color(255, 0, 0);
            mBtnNewGame.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnNewGame.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnNewGame.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnNewGame.BackColor = new Color(255, 255, 255, 128);
            mBtnNewGame.MouseOverBackColor = new Color(255, 255, 255);
            mBtnNewGame.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmMain.AddChildControl(mBtnNewGame);

            mBtnHighScores.Text = "High Scores";
            mBtnHighScores.ForeColor = Color.Gray;
            mBtnHighScores.MouseOverForeColor = Color.White;
            mBtnHighScores.MouseDownForeColor = new Color(255, 0, 0);
            mBtnHighScores.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnHighScores.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnHighScores.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnHighScores.BackColor = new Color(255, 255, 255, 128);
            mBtnHighScores.MouseOverBackColor = new Color(255, 255, 255);
            mBtnHighScores.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmMain.AddChildControl(mBtnHighScores);

            mBtnOptions.Text = "Options";
            mBtnOptions.ForeColor = Color.Gray;
            mBtnOptions.MouseOverForeColor = Color.White;
            mBtnOptions.MouseDownForeColor = new Color(255, 0, 0);
            mBtnOptions.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnOptions.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnOptions.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnOptions.BackColor = new Color(255, 255, 255, 128);
            mBtnOptions.MouseOverBackColor = new Color(255, 255, 255);
            mBtnOptions.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmMain.AddChildControl(mBtnOptions);

            mBtnHowToPlay.Text = "How To Play";
            mBtnHowToPlay.ForeColor = Color.Gray;
            mBtnHowToPlay.MouseOverForeColor = Color.White;
            mBtnHowToPlay.MouseDownForeColor = new Color(255, 0, 0);
            mBtnHowToPlay.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnHowToPlay.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnHowToPlay.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnHowToPlay.BackColor = new Color(255, 255, 255, 128);
            mBtnHowToPlay.MouseOverBackColor = new Color(255, 255, 255);
            mBtnHowToPlay.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmMain.AddChildControl(mBtnHowToPlay);

            mBtnCredits.Text = "Credits";
            mBtnCredits.ForeColor = Color.Gray;
            mBtnCredits.MouseOverForeColor = Color.White;
            mBtnCredits.MouseDownForeColor = new Color(255, 0, 0);
            mBtnCredits.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnCredits.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnCredits.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnCredits.BackColor = new Color(255, 255, 255, 128);
            mBtnCredits.MouseOverBackColor = new Color(255, 255, 255);
            mBtnCredits.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmMain.AddChildControl(mBtnCredits);

            // Trial mode is checked only once, here at construction. A later purchase is handled
            // in Update, which removes the Unlock button then.
            if (Guide.IsTrialMode)
            {
                mBtnUnlock.Text = "Unlock Game";
                mBtnUnlock.ForeColor = Color.Gray;
                mBtnUnlock.MouseOverForeColor = Color.White;
                mBtnUnlock.MouseDownForeColor = new Color(255, 0, 0);
                mBtnUnlock.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
                mBtnUnlock.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
                mBtnUnlock.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
                mBtnUnlock.BackColor = new Color(255, 255, 255, 128);
                mBtnUnlock.MouseOverBackColor = new Color(255, 255, 255);
                mBtnUnlock.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
                
                mFrmMain.AddChildControl(mBtnUnlock);

                // In trial mode Quit shifts from y 525 to 575, one 50-pixel row below Unlock,
                // which now occupies the 525 slot.
                mBtnQuit.Bounds = new Rectangle(mBtnQuit.Bounds.X,
                                                mBtnQuit.Bounds.Y + 50,
                                                mBtnQuit.Bounds.Width,
                                                mBtnQuit.Bounds.Height);
            }
            mBtnQuit.Text = "Quit";
            mBtnQuit.ForeColor = Color.Gray;
            mBtnQuit.MouseOverForeColor = Color.White;
            mBtnQuit.MouseDownForeColor = new Color(255, 0, 0);
            mBtnQuit.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnQuit.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnQuit.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnQuit.BackColor = new Color(255, 255, 255, 128);
            mBtnQuit.MouseOverBackColor = new Color(255, 255, 255);
            mBtnQuit.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");

            mFrmMain.AddChildControl(mBtnQuit);

            mLblMainTitle.Text = "";
            mLblMainTitle.BackColor = Color.White;
            mLblMainTitle.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\SwarmLabel");
            mLblMainTitle.Hide();

            // New Game gets the initial focus because Resume Game starts hidden.
            mFrmMain.FocusControl(mBtnNewGame);
        }

        #endregion

        #region HighScoresFrame Setup

        public void SetupHighScoresFrame()
        {
            mFrmHighScores.BackColor = Color.White;

            mLblHighScoresTitle.Text = "High Scores";
            mFrmHighScores.AddChildControl(mLblHighScoresTitle);

            mBtnHighScoresBack.Text = "Main Menu";
            mBtnHighScoresBack.ForeColor = Color.Gray;
            mBtnHighScoresBack.MouseOverForeColor = Color.White;
            mBtnHighScoresBack.MouseDownForeColor = new Color(255, 0, 0);
            mBtnHighScoresBack.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnHighScoresBack.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnHighScoresBack.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnHighScoresBack.BackColor = new Color(255, 255, 255, 128);
            mBtnHighScoresBack.MouseOverBackColor = new Color(255, 255, 255);
            mBtnHighScoresBack.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmHighScores.AddChildControl(mBtnHighScoresBack);

            // Builds ten rows spaced 40 pixels apart, starting at y 215: row 0 is at 215 and row 9
            // is at 575. Ranks read "~ 1 ~" through "~ 10 ~", and names default to the dash
            // placeholder.
            for (int i = 0; i < mLblRanks.Length; i++)
            {
                mLblRanks[i] = new Label(285, 215 + (40 * i), 100, 40);
                mLblRanks[i].Text = "~ " + (i+1).ToString() + " ~";

                mLblNames[i] = new Label(585, 215 + (40 * i), 100, 40);
                mLblNames[i].Text = "----------";


                // Score labels start blank. They are filled only when the High Scores button is
                // clicked.
                mLblScores[i] = new Label(885, 215 + (40 * i), 100, 40);

                mFrmHighScores.AddChildControl(mLblRanks[i]);
                mFrmHighScores.AddChildControl(mLblNames[i]);
                mFrmHighScores.AddChildControl(mLblScores[i]);
            }
        }

        #endregion

        #region OptionsFrame Setup

        public void SetupOptionsFrame()
        {
            mFrmOptions.BackColor = Color.White;

            mLblOptionsSoundLabel.Text = "Sound Volume";
            mFrmOptions.AddChildControl(mLblOptionsSoundLabel);
            
            mTrkOptionsSoundVolume.ForeColor = Color.White;
            mTrkOptionsSoundVolume.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mTrkOptionsSoundVolume.ForeColor = Color.DarkBlue;
            mTrkOptionsSoundVolume.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mTrkOptionsSoundVolume.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\BarBaseSideThin");
            mTrkOptionsSoundVolume.FillTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\BarBaseFillSideThin");

            mFrmOptions.AddChildControl(mTrkOptionsSoundVolume);

            // This label has no text until it is filled from the slider value, either on the
            // Options click or while the slider has focus.
            mFrmOptions.AddChildControl(mLblOptionsSoundPercentage);

            mLblOptionsMusicLabel.Text = "Music Volume";
            mFrmOptions.AddChildControl(mLblOptionsMusicLabel);

            mTrkOptionsMusicVolume.ForeColor = Color.White;
            mTrkOptionsMusicVolume.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mTrkOptionsMusicVolume.ForeColor = Color.DarkBlue;
            mTrkOptionsMusicVolume.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mTrkOptionsMusicVolume.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\BarBaseSideThin");
            mTrkOptionsMusicVolume.FillTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\BarBaseFillSideThin");

            mFrmOptions.AddChildControl(mTrkOptionsMusicVolume);

            mFrmOptions.AddChildControl(mLblOptionsMusicPercentage);

            mBtnOptionsBack.Text = "Main Menu";
            mBtnOptionsBack.ForeColor = Color.Gray;
            mBtnOptionsBack.MouseOverForeColor = Color.White;
            mBtnOptionsBack.MouseDownForeColor = new Color(255, 0, 0);
            mBtnOptionsBack.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnOptionsBack.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnOptionsBack.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnOptionsBack.BackColor = new Color(255, 255, 255, 128);
            mBtnOptionsBack.MouseOverBackColor = new Color(255, 255, 255);
            mBtnOptionsBack.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmOptions.AddChildControl(mBtnOptionsBack);
        }
        #endregion

        #region HowToPlayFrame Setup

        public void SetupHowToPlayFrame()
        {
            mFrmHowToPlay.BackColor = Color.White;

            // The arrows carry no event handler.
            mCtrlHowToPlayerLeft.BackColor = Color.White;
            mCtrlHowToPlayerLeft.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\ScrollLeft");
            mCtrlHowToPlayerLeft.ControlAnimator = new ResizingFlashingAnimator(1.00f, 1.25f);
            mFrmHowToPlay.AddChildControl(mCtrlHowToPlayerLeft);

            mCtrlHowToPlayerRight.BackColor = Color.White;
            mCtrlHowToPlayerRight.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\ScrollRight");
            mCtrlHowToPlayerRight.ControlAnimator = new ResizingFlashingAnimator(1.00f, 1.25f);
            mFrmHowToPlay.AddChildControl(mCtrlHowToPlayerRight);

            // general description
            mCtrlHowToPlayGeneral.BackColor = Color.White;
            // The general page is the only one left visible. The three pages after it are hidden,
            // so exactly one page shows when the frame opens.
            mCtrlHowToPlayGeneral.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\GeneralHTP");
            mFrmHowToPlay.AddChildControl(mCtrlHowToPlayGeneral);
            mHowToPlayDesciptionControls.Add(mCtrlHowToPlayGeneral);

            // player description
            mCtrlHowToPlayPlayer.BackColor = Color.White;
            mCtrlHowToPlayPlayer.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\PlayerHTP");
            mCtrlHowToPlayPlayer.Hide();
            mFrmHowToPlay.AddChildControl(mCtrlHowToPlayPlayer);
            mHowToPlayDesciptionControls.Add(mCtrlHowToPlayPlayer);

            // towers description
            mCtrlHowToPlayTowers.BackColor = Color.White;
            mCtrlHowToPlayTowers.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\TowersHTP");
            mCtrlHowToPlayTowers.Hide();
            mFrmHowToPlay.AddChildControl(mCtrlHowToPlayTowers);
            mHowToPlayDesciptionControls.Add(mCtrlHowToPlayTowers);

            // controllayout description
            mCtrlHowToPlayControlLayout.BackColor = Color.White;
            mCtrlHowToPlayControlLayout.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\ControlsHTP");
            mCtrlHowToPlayControlLayout.Hide();
            mFrmHowToPlay.AddChildControl(mCtrlHowToPlayControlLayout);
            mHowToPlayDesciptionControls.Add(mCtrlHowToPlayControlLayout);

            mBtnHowToPlayBack.Text = "Main Menu";
            mBtnHowToPlayBack.ForeColor = Color.Gray;
            mBtnHowToPlayBack.MouseOverForeColor = Color.White;
            mBtnHowToPlayBack.MouseDownForeColor = new Color(255, 0, 0);
            mBtnHowToPlayBack.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnHowToPlayBack.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnHowToPlayBack.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnHowToPlayBack.BackColor = new Color(255, 255, 255, 128);
            mBtnHowToPlayBack.MouseOverBackColor = new Color(255, 255, 255);
            mBtnHowToPlayBack.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmHowToPlay.AddChildControl(mBtnHowToPlayBack);
        }
        #endregion

        #region CreditsFrame Setup

        public void SetupCreditsFrame()
        {
            mFrmCredits.BackColor = Color.White;

            mCtrlCreditsGraphic.BackColor = Color.White;
            mCtrlCreditsGraphic.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\Credits");
            mFrmCredits.AddChildControl(mCtrlCreditsGraphic);

            mBtnCreditsBack.Text = "Main Menu";
            mBtnCreditsBack.ForeColor = Color.Gray;
            mBtnCreditsBack.MouseOverForeColor = Color.White;
            mBtnCreditsBack.MouseDownForeColor = new Color(255, 0, 0);
            mBtnCreditsBack.ControlEvent += new ControlEventHandler(this.ProcessControlEvent);
            mBtnCreditsBack.ControlAnimator = new ButtonFocusAnimator(1.00f, 1.25f);
            mBtnCreditsBack.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            mBtnCreditsBack.BackColor = new Color(255, 255, 255, 128);
            mBtnCreditsBack.MouseOverBackColor = new Color(255, 255, 255);
            mBtnCreditsBack.MouseOverBackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
            
            mFrmCredits.AddChildControl(mBtnCreditsBack);
        }
        #endregion

        #region UnlockFrame Setup
        /// <summary>
        /// The unlock frame has no buttons; all of its input is polled in Update. Its single child,
        /// the graphic, is the control whose opacity Render uses to fade the hint text.
        /// </summary>
        public void SetupUnlockFrame()
        {
            mFrmUnlock.BackColor = Color.White;

            mCtrlUnlockGraphic.BackColor = Color.White;
            mCtrlUnlockGraphic.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\Unlock");
            mFrmUnlock.AddChildControl(mCtrlUnlockGraphic);
        }
        #endregion

        #region Control Event Handler

        /// <summary>
        /// Shared handler for every wired control. It first plays the roll-over sound on Enter and
        /// the click sound on Click for any sender, then acts on the first matching sender/Click
        /// pair and returns. Game-state changes close the screen; everything else only sets
        /// mNextFrame.
        /// </summary>
        public void ProcessControlEvent(Control sender, ControlEvents controlEvent)
        {
            if (controlEvent == ControlEvents.Enter)
            {
				Sounds.PlayCue(Sounds.Button.RollOver);
            }

            if (controlEvent == ControlEvents.Click)
            {
				Sounds.PlayCue(Sounds.Button.Click);
            }

            if (sender == mBtnNewGame && controlEvent == ControlEvents.Click)
            {
				// Sets the inherited next-state value and closes the screen. The early return
				// skips the remaining sender checks.
				mNextState = GameStateSwitchOld.MainGameNew;
                base.Close();
                return;
            }

            if (sender == mBtnHighScores && controlEvent == ControlEvents.Click)
            {
                // fill the labels from the stored high scores
                if( Globals.mHighScores != null)
                {
                    // Walks the stored score array, whose length must not exceed the ten label
                    // rows or mNames, or the indexing will throw. When Globals.mHighScores is
                    // null, the labels keep their previous text.
                    for (int i = 0; i < Globals.mHighScores.mHighScores.Length; i++)
                    {
                        // A null or empty name is shown with the same dash placeholder used at
                        // setup.
                        if( Globals.mHighScores.mNames[i] != null && Globals.mHighScores.mNames[i] != "")
                        {
                            mLblNames[i].Text = Globals.mHighScores.mNames[i];
                        }
                        else
                        {
                            mLblNames[i].Text = "----------";
                        }
                        // The "###,###,###" format turns 0 into an empty string, so zero is
                        // written as "0" explicitly. For example, 1234567 becomes "1,234,567",
                        // with separators following the current culture.
                        mLblScores[i].Text = Globals.mHighScores.mHighScores[i] == 0f ? "0" : Globals.mHighScores.mHighScores[i].ToString("###,###,###");
                    }
                }
                
                // Labels are filled before the switch, so the table already has its values while
                // the frame fades in.
                mNextFrame = mFrmHighScores;
                return;
            }

            if (sender == mBtnOptions && controlEvent == ControlEvents.Click)
            {
                // Creates a default config if none exists, so the sliders always have values to
                // load.
                if (Globals.mGameConfig == null)
                {
                    Globals.mGameConfig = new GameConfig();
                }
                if( Globals.mGameConfig != null)
                {
                    mTrkOptionsSoundVolume.Value = Globals.mGameConfig.SoundVolume;
                    mTrkOptionsMusicVolume.Value = Globals.mGameConfig.MusicVolume;

                    // Rounds half up to a whole percentage. For a value of 0.456: 45.6 has
                    // fraction 0.6, which is at least 0.5, so the label becomes "46%". For 0.454:
                    // 45.4 truncates to "45%".
                    float fSoundNumber = mTrkOptionsSoundVolume.Value * 100f;
                    if (fSoundNumber - (int)fSoundNumber >= 0.50f)
                    {
                        fSoundNumber = (int)fSoundNumber + 1;
                    }

                    mLblOptionsSoundPercentage.Text = ((int)fSoundNumber).ToString() + "%";

                    fSoundNumber = mTrkOptionsMusicVolume.Value * 100f;
                    if (fSoundNumber - (int)fSoundNumber >= 0.50f)
                    {
                        fSoundNumber = (int)fSoundNumber + 1;
                    }

                    mLblOptionsMusicPercentage.Text = ((int)fSoundNumber).ToString() + "%";
                }

                mNextFrame = mFrmOptions;
                return;
            }

            if (sender == mBtnHowToPlay && controlEvent == ControlEvents.Click)
            {
                mNextFrame = mFrmHowToPlay;
                return;
            }

            if (sender == mBtnCredits && controlEvent == ControlEvents.Click)
            {
                mNextFrame = mFrmCredits;
                return;
            }

            // All four back buttons share this branch and return to the main frame.
            if ((sender == mBtnHighScoresBack || sender == mBtnOptionsBack || sender == mBtnHowToPlayBack || sender == mBtnCreditsBack) && controlEvent == ControlEvents.Click)
            {
                mNextFrame = mFrmMain;
                return;
            }

            // Opens the unlock frame with the countdown at whatever value it holds, normally zero,
            // so the normal unlock/back hints show.
            if (sender == mBtnUnlock && controlEvent == ControlEvents.Click)
            {
                mNextFrame = mFrmUnlock;
                return;
            }

            if (sender == mBtnQuit && controlEvent == ControlEvents.Click)
            {
                // In trial mode with gamer services up, Quit does not exit at once. It opens the
                // unlock frame in countdown mode, and Update quits when the countdown runs out or
                // on a confirm press.
                if (Guide.IsTrialMode && Swarm.bGamerServicesCreated)
                {
                    // Ten seconds. Update subtracts the elapsed time each frame the prompt is not
                    // showing.
                    m_fTrialExitCountDown = 10f;
                    mNextFrame = mFrmUnlock;
                    return;
                }

				// Direct quit, used outside trial mode or when gamer services were not created.
				mNextState = GameStateSwitchOld.Quit;
                base.Close();
                return;
            }

            if (sender == mBtnResumeGame && controlEvent == ControlEvents.Click)
            {
				// Resume closes the menu with the resume state instead of starting a new game.
				mNextState = GameStateSwitchOld.MainGameResume;
                base.Close();
                return;
            }
        }

        #endregion
		
		// Methods
		public override void Render ()
		{

            // Clears to black before drawing. Only the active frame is drawn, so hidden frames
            // cost nothing here.
            GameCore.mGraphics.GraphicsDevice.Clear(Color.Black);

            GameCore.mSpriteBatch.Begin();
            mActiveFrame.Draw();
            
            // The unlock frame's hint text is drawn inside the same sprite batch as the frame. Its
            // alpha comes from the unlock graphic's opacity, so the text fades in and out with the
            // frame; for example, opacity 0.5 gives alpha 127.
            if( mActiveFrame == mFrmUnlock)
            {
                // A countdown of zero or below means normal unlock mode. A positive value means
                // quit-countdown mode, which draws three text pieces instead.
                if (m_fTrialExitCountDown <= 0f)
                {
                    GameCore.mSpriteBatch.DrawString(mHelpFont,
                                                          "\u0080 Back    "
                                                        + "\u007F Unlock Game",
                                                        new Vector2(700F, 600F),
                                                        new Color(Color.White, (byte)(255f * mCtrlUnlockGraphic.Opacity)),
                                                        0f,
                                                        Vector2.Zero,
                                                        0.65f,
                                                        SpriteEffects.None,
                                                        0f);
                }
                else
                {
                    // The "#.#" format drops a leading zero, so 9.53 shows as "9.5" and 0.4 shows
                    // as ".4".
                    GameCore.mSpriteBatch.DrawString(mHelpFont,
                                                          "Quiting Automatically in "
                                                        + m_fTrialExitCountDown.ToString("#.#"),
                                                        new Vector2(150F, 600F),
                                                        new Color(Color.White, (byte)(255f * mCtrlUnlockGraphic.Opacity)),
                                                        0f,
                                                        Vector2.Zero,
                                                        0.65f,
                                                        SpriteEffects.None,
                                                        0f);
                    GameCore.mSpriteBatch.DrawString(mHelpFont,
                                                          "Seconds...",
                                                        new Vector2(530F, 600F),
                                                        new Color(Color.White, (byte)(255f * mCtrlUnlockGraphic.Opacity)),
                                                        0f,
                                                        Vector2.Zero,
                                                        0.65f,
                                                        SpriteEffects.None,
                                                        0f);
                    GameCore.mSpriteBatch.DrawString(mHelpFont,
                                                          "\u0082 Unlock    "
                                                        + "\u007F Quit Now",
                                                        new Vector2(700F, 600F),
                                                        new Color(Color.White, (byte)(255f * mCtrlUnlockGraphic.Opacity)),
                                                        0f,
                                                        Vector2.Zero,
                                                        0.65f,
                                                        SpriteEffects.None,
                                                        0f);
                }
            }
            // The sprite batch is ended before the prompts draw, so they draw on top of the frame.
            GameCore.mSpriteBatch.End();

            mCannotBuyPrompt.Draw();
            
            ((Swarm)GameCore.mGame).mSavePrompt.Draw();

            // The base render runs last, after this screen's frame and prompts.
            base.Render();
		}//end:public override void Render()


        private static float Pulsate(GameTime gameTime, float speed, float min, float max)
        {
            double value = gameTime.TotalGameTime.TotalSeconds * speed;

            return min + (((float)Math.Sin((value)) + 1f) / 2f) * (max - min);
        }

        private static Vector2 MoveInCircle(GameTime gameTime, float speed)
        {
            double angle = gameTime.TotalGameTime.TotalSeconds * speed;
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            return new Vector2(x, y);
        }
		
		public override void LoadContent ()
		{

            // All seven frames share one background texture, assigned through a chained
            // assignment.
            mFrmMain.BackTexture  =
            mFrmJoin.BackTexture  =
            mFrmHighScores.BackTexture  =
            mFrmOptions.BackTexture  =
            mFrmHowToPlay.BackTexture =
            mFrmCredits.BackTexture =
            mFrmUnlock.BackTexture  = GameCore.mContent.Load<Texture2D>("Content\\Textures\\menubackground");
            
            // Label.DefaultFont is static, so setting it here changes the font for every label
            // that uses the default, not only the labels on this menu.
            Label.DefaultFont = GameCore.mContent.Load<SpriteFont>("Content\\Fonts\\SwarmFont");

            mHelpFont = GameCore.mContent.Load<SpriteFont>("Content\\Fonts\\HelpFont");

            // The purchase prompt loads its own content here, so it must not be shown before
            // LoadContent has run.
            mCannotBuyPrompt.LoadContent();

			base.LoadContent();
		}

        /// <summary>
        /// Called every Update. When gamer services exist, it marks each signed-in gamer's presence
        /// as being at the menu; otherwise it does nothing.
        /// </summary>
        public void UpdateRichPresence()
        {
            if (Swarm.bGamerServicesCreated)
            {
                for (int iIndex = 0; iIndex < Gamer.SignedInGamers.Count; iIndex++)
                {
                    Gamer.SignedInGamers[iIndex].Presence.PresenceMode = GamerPresenceMode.AtMenu;
                }
            }
        }

        /// <summary>
        /// Per-frame work, in this order: music, presence, the frame fade and swap, input for the
        /// active frame's controls, gamepad handling specific to the active frame, the purchase
        /// prompt, and copying the volume sliders. It ends by returning the base update's result.
        /// </summary>
        public override GameStateSwitch Update(GameTime gameTime)
        {
            // The title song is updated only when the game owns media playback. If another source
            // holds playback, a playing title cue is stopped immediately.
            if (MediaPlayer.GameHasControl)
            {
				Sounds.Music.UpdateTitleSong();
            }
            else
            {
                if (Sounds.Music.TitleSongCue != null &&
					Sounds.Music.TitleSongCue.IsPlaying)
                {
					Sounds.Music.TitleSongCue.Stop(AudioStopOptions.Immediate);
                }
            }
            UpdateRichPresence();
            

            // Update the active frame
            if ( mNextFrame != null)
            {
                // Fade-out. Every control on the active frame loses 4 opacity per second and is
                // clamped at 0, so a full fade takes 0.25 s; at 60 fps each step is about 0.067,
                // or roughly 15 frames.
                if (mActiveFrame.Controls[0].Opacity > 0f)
                {
                    for (int i = 0; i < mActiveFrame.Controls.Count; i++)
                    {
                        Control control = mActiveFrame.Controls[i];
                        control.Opacity -= (float)gameTime.ElapsedGameTime.TotalSeconds * 4f;
                        if (control.Opacity < 0f)
                        {
                            control.Opacity = 0f;
                        }
                    }
                }
                else
                {
                    // Once the first control reaches 0, the frames swap and mNextFrame is cleared,
                    // which ends the transition on this frame.
                    mActiveFrame.Hide();
                    mNextFrame.Show();
                    mActiveFrame = mNextFrame;
                    mNextFrame = null;


                    // Every control on the new frame starts fully transparent, so the fade-in
                    // branch below brings it up on the next frames.
                    for (int i = 0; i < mActiveFrame.Controls.Count; i++)
                    {
                        Control control = mActiveFrame.Controls[i];
                        control.Opacity = 0f;
                    }
                }
            }
            else
            {
                // Fade-in at the same rate of 4 per second, clamped at 1. It stops once the first
                // control reaches full opacity.
                if (mActiveFrame.Controls[0].Opacity < 1f)
                {
                    for (int i = 0; i < mActiveFrame.Controls.Count; i++)
                    {
                        Control control = mActiveFrame.Controls[i];
                        control.Opacity += (float)gameTime.ElapsedGameTime.TotalSeconds * 4f;
                        if (control.Opacity > 1f)
                        {
                            control.Opacity = 1f;
                        }
                    }
                }
            }


            // Mouse and pad input reaches the frame's controls only when no overlay is open and
            // the screen is fully opened, so button clicks are ignored during the screen's own
            // transitions.
            if (Overlay == null && mScreenState == ScreenState.Opened)
            {
                mActiveFrame.UpdateInput();
                mActiveFrame.Update(gameTime);
            }


            #region Join

            // Enter into menu option with join prompt after controller is connected and the A button has been pressed
            if (mActiveFrame == mFrmJoin)
            {
                // No pad can leave the join frame until a storage device is chosen or the game has
                // opted to ignore storage. Until then, the storage prompt is requested each frame.
                if (Swarm.ms_oMainStorageDevice == null
                    && Swarm.ms_bIgnoreStorageDevice == false)
                {
                    ((Swarm)GameCore.mGame).PromptForStorageDevice();
                }
                else if (SensorXNAGamePad.WasAJustPressed(PlayerIndex.One))
                {
                    // The first pad to press the confirm button becomes the controlling pad for
                    // the player, the global player-one index, and the static controlling index of
                    // TrackBar, TextBox and Frame. Pads are checked in order from One to Four, so
                    // if two pads press on the same frame, the lower index wins.
                    Globals.mPlayer.mPlayerIndex
                        = Globals.mPlayer1Index
                        = TrackBar.ms_eControllingIndex
                        = TextBox.ms_eControllingIndex
                        = Frame.ms_eControllingIndex = PlayerIndex.One;

                    mNextFrame = mFrmMain;
                }
                else if (SensorXNAGamePad.WasAJustPressed(PlayerIndex.Two))
                {
                    Globals.mPlayer.mPlayerIndex
                        = Globals.mPlayer1Index
                        = TrackBar.ms_eControllingIndex
                        = TextBox.ms_eControllingIndex
                        = Frame.ms_eControllingIndex = PlayerIndex.Two;

                    mNextFrame = mFrmMain;
                }
                else if (SensorXNAGamePad.WasAJustPressed(PlayerIndex.Three))
                {
                    Globals.mPlayer.mPlayerIndex
                        = Globals.mPlayer1Index
                        = TrackBar.ms_eControllingIndex
                        = TextBox.ms_eControllingIndex
                        = Frame.ms_eControllingIndex = PlayerIndex.Three;

                    mNextFrame = mFrmMain;
                }
                else if (SensorXNAGamePad.WasAJustPressed(PlayerIndex.Four))
                {
                    Globals.mPlayer.mPlayerIndex
                        = Globals.mPlayer1Index
                        = TrackBar.ms_eControllingIndex
                        = TextBox.ms_eControllingIndex
                        = Frame.ms_eControllingIndex = PlayerIndex.Four;

                    mNextFrame = mFrmMain;
                }
            }
            #endregion

            #region How To Play

            else if (mActiveFrame == mFrmHowToPlay)
            {
                //scroll right
                if (SensorXNAGamePad.GetPreviousGamePadState(Globals.mPlayer1Index)
                    .ThumbSticks.Left.X < 0.75f
                    && SensorXNAGamePad.GetCurrentGamePadState(Globals.mPlayer1Index)
                    .ThumbSticks.Left.X >= 0.75f
                    || SensorXNAGamePad.WasDPadRightJustPressed(Globals.mPlayer1Index))
                {
                    // Edge detection on the left stick: the previous reading below 0.75 and the
                    // current reading at or above 0.75, or a fresh D-pad press. Because && binds
                    // before ||, either trigger is enough, and holding the stick past the
                    // threshold pages only once.
                    for (int i = 0; i < mHowToPlayDesciptionControls.Count; i++)
                    {
                        if (mHowToPlayDesciptionControls[i].IsVisible == true)
                        {
							Sounds.PlayCue(Sounds.Button.RollOver);
                            mHowToPlayDesciptionControls[i].Hide();
                            // Paging wraps around. From the last of the four pages (index 3), a
                            // right move shows page 0. The break stops the loop so that only one
                            // page changes per press.
                            if (i == (mHowToPlayDesciptionControls.Count - 1))
                            {
                                mHowToPlayDesciptionControls[0].Show();
                            }
                            else
                            {
                                mHowToPlayDesciptionControls[i + 1].Show();
                            }
                            break;
                        }
                    }
                }
                //scroll left
                else if (SensorXNAGamePad.GetPreviousGamePadState(Globals.mPlayer1Index)
                    .ThumbSticks.Left.X > -0.75f
                    && SensorXNAGamePad.GetCurrentGamePadState(Globals.mPlayer1Index)
                    .ThumbSticks.Left.X <= -0.75f
                    || SensorXNAGamePad.WasDPadLeftJustPressed(Globals.mPlayer1Index))
                {
                    for (int i = 0; i < mHowToPlayDesciptionControls.Count; i++)
                    {
                        if (mHowToPlayDesciptionControls[i].IsVisible == true)
                        {
							Sounds.PlayCue(Sounds.Button.RollOver);
                            mHowToPlayDesciptionControls[i].Hide();
                            // Going left from page 0 wraps to the last page.
                            if (i == 0)
                            {
                                mHowToPlayDesciptionControls[mHowToPlayDesciptionControls.Count - 1].Show();
                            }
                            else
                            {
                                mHowToPlayDesciptionControls[i - 1].Show();
                            }
                            break;
                        }
                    }
                }
                else if (SensorXNAGamePad.WasBJustPressed(Globals.mPlayer1Index))
                {
                    // B returns to the main menu from the help pages.
                    mNextFrame = mFrmMain;
                }
            }
            #endregion

            #region Main Menu

            else if (mActiveFrame == mFrmMain)
            {
                // Runs the first time the main frame updates after a trial has been purchased.
                // Focus moves to a visible button before Unlock is removed so that the removed
                // button is not left holding focus. Quit then moves back up 50 pixels, from 575 to
                // 525.
                if (!Guide.IsTrialMode
                    && mFrmMain.Controls.Contains(mBtnUnlock))
                {
                    if (mBtnResumeGame.IsVisible == true)
                    {
                        mFrmMain.FocusControl(mBtnResumeGame);
                    }
                    else
                    {
                        mFrmMain.FocusControl(mBtnNewGame);
                    }
                    mFrmMain.Controls.Remove(mBtnUnlock);
                    mBtnQuit.Bounds = new Rectangle( mBtnQuit.Bounds.X,
                                                     mBtnQuit.Bounds.Y - 50,
                                                     mBtnQuit.Bounds.Width,
                                                     mBtnQuit.Bounds.Height);
                }

                // B goes back to the join screen, letting a different pad take control, but only
                // when no second player exists.
                if (SensorXNAGamePad.WasBJustPressed(Globals.mPlayer1Index) && Globals.mPlayer2 == null)
                {
                    mNextFrame = mFrmJoin;
                }
            }
            #endregion

            #region Options

            else if (mActiveFrame == mFrmOptions)
            {

                if (SensorXNAGamePad.WasBJustPressed(Globals.mPlayer1Index))
                {
                    mNextFrame = mFrmMain;
                }
            }
            #endregion

            #region High Scores

            else if (mActiveFrame == mFrmHighScores)
            {

                if (SensorXNAGamePad.WasBJustPressed(Globals.mPlayer1Index))
                {
                    mNextFrame = mFrmMain;
                }
            }
            #endregion

            #region Credits

            else if (mActiveFrame == mFrmCredits)
            {

                if (SensorXNAGamePad.WasBJustPressed(Globals.mPlayer1Index))
                {
                    mNextFrame = mFrmMain;
                }   
            }
            #endregion

            #region Unlock
            else if (mActiveFrame == mFrmUnlock && !mCannotBuyPrompt.Visible)
            {

                // If the trial ended while this frame was open, for example after a purchase, the
                // menu returns to the main frame. The main frame's check then removes the Unlock
                // button.
                if (!Guide.IsTrialMode)
                {
                    mNextFrame = mFrmMain;
                }
                else if (m_fTrialExitCountDown > 0f)
                {
                    // Time passes only while the purchase prompt is hidden, because this whole
                    // branch is skipped while it is visible.
                    m_fTrialExitCountDown -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // X opens the marketplace only when the gamer signed in on the controlling pad
                    // exists and is allowed to buy content. Otherwise the explanation prompt is
                    // shown. Without gamer services, X does nothing.
                    if( SensorXNAGamePad.WasXJustPressed(Globals.mPlayer1Index))
                    {
                        if (Swarm.bGamerServicesCreated)
                        {
                            SignedInGamer oGamer = MainGameScreen.GetGamerByIndex(Globals.mPlayer1Index);
                            if (oGamer != null
                                && oGamer.Privileges.AllowPurchaseContent)
                            {
                                Guide.ShowMarketplace(Globals.mPlayer1Index);
                            }
                            else
                            {
                                mCannotBuyPrompt.Show("Cannot Purchase", "Your gamer profile has insufficient privileges to buy this game.  Please sign into a different profile and try again.", "\u007F Okay");
                            }
                        }
                    }
                    else if (SensorXNAGamePad.WasAJustPressed(Globals.mPlayer1Index)
                        || m_fTrialExitCountDown <= 0f)
                    {
						// Either confirm or the countdown reaching zero ends the game here.
						// Because the check runs right after the decrement, Render never draws a
						// countdown at or below zero in this mode.
						mNextState = GameStateSwitchOld.Quit;
						base.Close();
                    }
                }
                else if (SensorXNAGamePad.WasAJustPressed(Globals.mPlayer1Index))
                {
                    // Outside countdown mode, confirm is the purchase action, with the same
                    // privilege check as X above, and B returns to the main menu.
                    if (Swarm.bGamerServicesCreated)
                    {
                        SignedInGamer oGamer = MainGameScreen.GetGamerByIndex(Globals.mPlayer1Index);
                        if (oGamer != null
                            && oGamer.Privileges.AllowPurchaseContent)
                        {
                            Guide.ShowMarketplace(Globals.mPlayer1Index);
                        }
                        else
                        {
                            mCannotBuyPrompt.Show("Cannot Purchase", "Your gamer profile has insufficient privileges to buy this game.  Please sign into a different profile and try again.", "\u007F Okay");
                        }
                    }
                }
                else if (SensorXNAGamePad.WasBJustPressed(Globals.mPlayer1Index))
                {
                    mNextFrame = mFrmMain;
                }
            }
            #endregion

            // The prompt updates every frame, whichever frame is active, so it can be dismissed
            // even though the unlock branch above is skipped while it is visible.
            mCannotBuyPrompt.Update(gameTime);

            #region Defining sound levels
            // While a volume slider has focus, its value is copied into the shared config on every
            // frame, not only when it changes. A missing config is created first.
            if (mActiveFrame.FocusedControl == mTrkOptionsSoundVolume)
            {
                if ( Globals.mGameConfig == null)
                {
                    Globals.mGameConfig = new GameConfig();
                }
                Globals.mGameConfig.SoundVolume = mTrkOptionsSoundVolume.Value;

                // Same half-up rounding as the Options click: 0.995 gives 99.5, which rounds up to
                // "100%".
                float fSoundNumber = mTrkOptionsSoundVolume.Value * 100f;
                if (fSoundNumber - (int)fSoundNumber >= 0.50f)
                {
                    fSoundNumber = (int)fSoundNumber + 1;
                }

                mLblOptionsSoundPercentage.Text = ((int)fSoundNumber).ToString() + "%";
            }

            // The music slider follows the same pattern, writing MusicVolume into the shared
            // config.
            if (mActiveFrame.FocusedControl == mTrkOptionsMusicVolume)
            {
                if (Globals.mGameConfig == null)
                {
                    Globals.mGameConfig = new GameConfig();
                }
                Globals.mGameConfig.MusicVolume = mTrkOptionsMusicVolume.Value;

                float fSoundNumber = mTrkOptionsMusicVolume.Value * 100f;
                if (fSoundNumber - (int)fSoundNumber >= 0.50f)
                {
                    fSoundNumber = (int)fSoundNumber + 1;
                }

                mLblOptionsMusicPercentage.Text = ((int)fSoundNumber).ToString() + "%";
            }
            #endregion

            return base.Update(gameTime);
		}

        /// <summary>
        /// Records the main menu as the current game state. If the game owns media playback, a
        /// paused title cue resumes; otherwise the title song is updated, which also covers a cue
        /// that does not exist yet.
        /// </summary>
        public override  void Activate()
        {
            Globals.mCurrentGameState = GameStateOld.MainMenu;

            if (MediaPlayer.GameHasControl)
            {
                if (Sounds.Music.TitleSongCue != null &&
					Sounds.Music.TitleSongCue.IsPaused)
                {
                    Sounds.Music.TitleSongCue.Resume();
                }
                else
                {
                    Sounds.Music.UpdateTitleSong();
                }
            }

            base.Activate();
            // The main frame is marked visible after the base activation runs.
            mFrmMain.IsVisible = true;
        }

        /// <summary>
        /// Mirrors Activate. A playing title cue is paused so Activate can resume it, and a cue
        /// that exists but is not playing is stopped immediately. Nothing happens when another
        /// source owns playback.
        /// </summary>
        public override  void Deactive()
        {
            if (MediaPlayer.GameHasControl)
            {
				if (Sounds.Music.TitleSongCue != null &&
					Sounds.Music.TitleSongCue.IsPlaying)
				{
					Sounds.Music.TitleSongCue.Pause();
                }
                else if (Sounds.Music.TitleSongCue != null)
                {
					Sounds.Music.TitleSongCue.Stop(AudioStopOptions.Immediate);
                }
            }

            base.Deactive();
            // The main frame is marked hidden after the base deactivation runs.
            mFrmMain.IsVisible = false;
        }

        /// <summary>
        /// The base screen gets the mouse first and can consume it. Otherwise the event goes to the
        /// active frame only.
        /// </summary>
        public override bool  ProcessMouse(MouseEvent mouseEvent, MouseButtons mouseButton)
        {
            if (base.ProcessMouse(mouseEvent, mouseButton))
                return true;

            // SensorXNAMouse.CurrentScreen points at this screen only while the frame processes
            // the event, and it is reset to null afterward.
            SensorXNAMouse.CurrentScreen = this;
            bool result = mActiveFrame.ProcessMouse(mouseEvent, mouseButton);
            SensorXNAMouse.CurrentScreen = null;

            return result;
        }
	}//end:public class MainMenu : Screen{...
}
