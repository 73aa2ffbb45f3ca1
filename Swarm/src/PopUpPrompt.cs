/*
 * A modal yes/no prompt panel: Show fills in the title, body and prompt text and makes it visible,
 * then each Update fades the frame and its three labels in over half a second. After the fade it
 * waits for A or B from any of the four gamepads, hides itself and records the answer in Result
 * and PromptJustClosed. Draw renders only while visible, and LoadContent must run first so the
 * body font and frame texture exist. PromptJustClosed stays set until the next Update that runs
 * while hidden.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LorlaRix.Sensor;
using LorlaRix;
using LorlaRix.GUI;

namespace Swarm
{
    /// <summary>
    /// NumTypes comes after the seven real entries, so its value equals their count, 7.
    /// </summary>
    public enum PopUpType
    {
        Main,
        Enemy,
        Tower,
        FirstFactoryDead,
        SecondFactoryDead,
        PlayerDead,
        BuildMenu,

        NumTypes
    }

    public class PopUpPrompt
    {
        /// <summary>
        /// The 740-wide frame is centred horizontally. Its top is 150 above the vertical centre,
        /// plus 50, so it sits 50 pixels below true centring for a 300-tall box.
        /// </summary>
        private Frame m_oMainFrame = new Frame(GameCore.mFixedDrawingWidth / 2 - 370, (GameCore.mFixedDrawingHeight / 2 - 150) + 50, 740, 325);
        /// <summary>
        /// Label positions are relative to the frame: title at 15, body spanning 45 to 270, prompt
        /// at 285 to 310, all inside the 325-high frame.
        /// </summary>
        private Label m_oTitleLabel = new Label(15, 15, 710, 25);
        private Label m_oTextLabel = new Label(15, 45, 710, 225);
        private Label m_oPromptLabel = new Label(15, 285, 710, 25);

        /// <summary>
        /// Records the frame's initial bounds, captured in the constructor before any Bounds
        /// assignment.
        /// </summary>
        Rectangle m_oOldBounds = Rectangle.Empty;

        public Rectangle Bounds
        {
            get
            {
                return m_oMainFrame.Bounds;
            }
            set
            {
                m_oMainFrame.Bounds = value;
            }
        }

        private bool m_bVisible;
        public bool Visible
        {
            get
            {
                return m_bVisible;
            }
        }

        /// <summary>
        /// Holds the answer of the most recent close: true for A, false for B. Show does not reset
        /// it.
        /// </summary>
        private bool m_bResult;
        public bool Result
        {
            get
            {
                return m_bResult;
            }
        }

        private float mTimeVisible;

        /// <summary>
        /// Set when the prompt closes and cleared by the next Update that runs while hidden, so
        /// callers see it for one Update cycle.
        /// </summary>
        private bool m_bPromptJustClosed = false;
        public bool PromptJustClosed
        {
            get
            {
                return m_bPromptJustClosed;
            }
            set
            {
                m_bPromptJustClosed = value;
            }
        }

        // Constructor
        public PopUpPrompt()
        {
            m_oOldBounds = m_oMainFrame.Bounds;
            m_oMainFrame.AddChildControl(m_oTitleLabel);
            m_oMainFrame.AddChildControl(m_oTextLabel);
            m_oMainFrame.AddChildControl(m_oPromptLabel);

            // A negative separation pulls wrapped lines closer together.
            m_oTextLabel.NewLineSeparation = -9;
            m_oTextLabel.TextScale = 0.675f;
            m_oTextLabel.TextAlign = TextAlign.Center;
            m_oTextLabel.NewLineMode = NewLineMode.Auto;

            m_oPromptLabel.TextScale = 0.8f;
        }

        /// <summary>
        /// Uses a fixed No/Yes prompt line. Resetting mTimeVisible restarts the fade-in every time
        /// the prompt is shown.
        /// </summary>
        public void Show(string szTitle, string szText)
        {
            m_oPromptLabel.Text = "" + '\x80' + " No     " + '\x7F' + " Yes";

            m_bVisible = true;
            mTimeVisible = 0.0f;

            m_oTitleLabel.Text = szTitle;
            m_oTextLabel.Text = szText;

            m_oTextLabel.BackTexture = Control.DefaultTexture;
            // Alpha 0 makes the body label's background fully transparent.
            m_oTextLabel.BackColor = new Color(0, 0, 0, 0);
        }

        public void Show(string szTitle, string szText, string szPrompt)
        {
            m_oPromptLabel.Text = szPrompt;

            m_bVisible = true;
            mTimeVisible = 0.0f;

            m_oTitleLabel.Text = szTitle;
            m_oTextLabel.Text = szText;

            m_oTextLabel.BackTexture = Control.DefaultTexture;
            m_oTextLabel.BackColor = new Color(0, 0, 0, 0);
        }

        public void LoadContent()
        {
            // Only the body label gets this font. The title and prompt labels keep whatever
            // default they have.
            m_oTextLabel.Font = GameCore.mContent.Load<SpriteFont>("Content\\Fonts\\HelpFont");

            m_oMainFrame.BackColor = Color.White;
            m_oMainFrame.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\ScreenBack");
        }

        public void Draw()
        {
            if (m_bVisible)
            {
                // Opens and closes its own SpriteBatch pass, so it must not be called while
                // another Begin is open.
                GameCore.mSpriteBatch.Begin();
                m_oMainFrame.Draw();
                GameCore.mSpriteBatch.End();
            }
        }

        public void Update(GameTime gameTime)
        {
            if (m_bVisible)
            {
                mTimeVisible += (float)gameTime.ElapsedGameTime.TotalSeconds;

                m_oMainFrame.Update(gameTime);

                // Linear fade: for example, 0.25 s visible gives 0.25/0.5 = 0.5 opacity, and from
                // 0.5 s on it stays at 1.
                float fPercent = Math.Min(mTimeVisible, 0.5f) / 0.5f;
                m_oMainFrame.Opacity = m_oPromptLabel.Opacity = m_oTextLabel.Opacity = m_oTitleLabel.Opacity = fPercent;

                // Input is ignored until the fade is complete. A is checked before B, so if both
                // are pressed on the same frame the answer is Yes.
                if (fPercent == 1.0f)
                {
                    if (SensorXNAGamePad.WasAJustPressed(PlayerIndex.One) ||
                        SensorXNAGamePad.WasAJustPressed(PlayerIndex.Two) ||
                        SensorXNAGamePad.WasAJustPressed(PlayerIndex.Three) ||
                        SensorXNAGamePad.WasAJustPressed(PlayerIndex.Four))
                    {
                        m_bVisible = false;
                        m_bResult = true;
                        m_bPromptJustClosed = true;
                        mTimeVisible = 0.0f;
                    }
                    else if (SensorXNAGamePad.WasBJustPressed(PlayerIndex.One) ||
                             SensorXNAGamePad.WasBJustPressed(PlayerIndex.Two) ||
                             SensorXNAGamePad.WasBJustPressed(PlayerIndex.Three) ||
                             SensorXNAGamePad.WasBJustPressed(PlayerIndex.Four))
                    {
                        m_bVisible = false;
                        m_bResult = false;
                        m_bPromptJustClosed = true;
                        mTimeVisible = 0.0f;
                    }
                }
            }
            else
            {
                // While hidden, everything is held fully transparent, which makes the next Show
                // start its fade from zero.
                mTimeVisible = 0.0f;
                m_oMainFrame.Opacity = m_oPromptLabel.Opacity = m_oTextLabel.Opacity = m_oTitleLabel.Opacity = 0.0f;
                m_bPromptJustClosed = false;
            }
        }
    }
}
