/*
 * Runs the LorlaRix GUI controls, ortho camera, Screen open/close cycle and particle system inside
 * a live game loop, so input, timing and content behave as they do in play. TestGame sets up
 * GameCore's shared statics in its constructor and Initialize. A test can then install per-frame
 * update and draw callbacks and advance time with Tick. Hold, Press and Pad set the keyboard or
 * pad state and then tick, so each frame's input poll sees that state. Each test ticks once before
 * building controls, which runs Initialize and LoadContent so fonts, textures and the camera
 * exist.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LorlaRix;
using LorlaRix.GUI;
using LorlaRix.Graphics;
using LorlaRix.Sensor;
using Xunit;

namespace Tests
{
    public class LorlaRixTests
    {
        // LorlaRix joined as Swarm joins it: GameCore set up in the constructor, Swarm's ortho camera,
        // and each frame's work done after AlteredGame has polled the sensors.
        class TestGame : AlteredGame
        {
            /// <summary>
            /// Null until a test assigns it, and Update and Draw skip a null callback, so a bare
            /// TestGame just runs the frame loop.
            /// </summary>
            public Action<GameTime> OnUpdate;
            public Action OnDraw;

            public TestGame()
            {
                // Keyboard and pad state are set through static calls, so each game starts with
                // nothing pressed and no input carries over from an earlier test.
                Keyboard.SetState(new KeyboardState());
                GamePad.SetState(PlayerIndex.One, new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f));
                // The three control types keep their input pad in static fields; pointing them all
                // at PlayerIndex.One makes them read the pad that Pad drives.
                Frame.ms_eControllingIndex = TextBox.ms_eControllingIndex = TrackBar.ms_eControllingIndex = PlayerIndex.One;
                GameCore.mGame = this;
                // The 1280 by 720 size is what the camera test's pixel figures assume, including
                // the 16/9 aspect used for the left edge.
                GameCore.Initialize(new GraphicsDeviceManager(this), Content, 1280, 720);
                UseDrawScaling = true;
            }

            protected override void Initialize()
            {
                // The camera is created here and added as a component before base.Initialize,
                // because the XNA Game.Initialize initializes the registered components and then
                // calls LoadContent.
                GameCore.mCamera = new OrthoCamera(this);
                Components.Add(GameCore.mCamera);
                GameCore.mCamera.Position = new Vector3(0, 0, 100);
                // The rotation is a quarter turn (π/2) about Y. With a zoom of 74 and a Y offset
                // of 60, the camera test expects 148 world units (2 × 74) over the 720-pixel
                // height and the view centre at world Y 60.
                GameCore.mCamera.Rotation = new Vector3(0, -1.570796f, 0);
                (GameCore.mCamera as OrthoCamera).ViewPortZoomFactor = 74.0f;
                (GameCore.mCamera as OrthoCamera).ViewPortYOffset = 60;
                base.Initialize();
            }

            protected override void LoadContent()
            {
                base.LoadContent();
                // Both the font and the control default texture are read from GameCore and Control
                // statics by controls that a test builds after its first Tick.
                GameCore.mBasicFont = Content.Load<SpriteFont>("Content\\Fonts\\SwarmFont");
                Control.DefaultTexture = Content.Load<Texture2D>("Content\\Textures\\white");
            }

            protected override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                if (OnUpdate != null)
                    OnUpdate(gameTime);
            }

            protected override void Draw(GameTime gameTime)
            {
                if (OnDraw != null)
                    OnDraw();
                base.Draw(gameTime);
            }

            // As MainMenu drives its active frame: input, update, then draw in one batch.
            public void Drive(Frame frame)
            {
                // Input is read before Update in the same tick, so a focus change or click caused
                // by this tick's keys is visible as soon as Hold returns.
                OnUpdate = t => { frame.UpdateInput(); frame.Update(t); };
                // Controls draw into the shared GameCore.mSpriteBatch, so the frame's draw must
                // sit between Begin and End.
                OnDraw = () => { GameCore.mSpriteBatch.Begin(); frame.Draw(); GameCore.mSpriteBatch.End(); };
            }

            public void Hold(int ticks, params Keys[] keys)
            {
                // The state persists after Hold returns, so keys stay down through later ticks
                // until another Hold or Press replaces them; Hold(1) with no keys releases
                // everything.
                Keyboard.SetState(new KeyboardState(keys));
                for (int i = 0; i < ticks; i++)
                    Tick();
            }

            public void Press(params Keys[] keys)
            {
                // A press takes two ticks, one with the keys down and one with all keys up, so the
                // next press of the same key counts as a new press rather than a held key.
                Hold(1, keys);
                Hold(1);
            }

            public void Pad(int ticks, params Buttons[] buttons)
            {
                // As with the keyboard, the pad state stays in force after the call; Pad(1) with
                // no buttons releases the pad.
                GamePad.SetState(PlayerIndex.One, new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, buttons));
                for (int i = 0; i < ticks; i++)
                    Tick();
            }
        }

        class PlainScreen : Screen
        {
            /// <summary>
            /// Has no behaviour of its own, so the screen test sees only the base Screen timing and
            /// return values.
            /// </summary>
            public PlainScreen(Game game) : base(0, 0, 1280, 720, game, null) { }
        }

        [Fact]
        public void FrameFocusMovesWithUpDownAndAOrEnterClicksTheFocusedButton()
        {
            using (TestGame game = new TestGame())
            {
                // The first tick runs Initialize and LoadContent, so GameCore.mContent, the font
                // and the camera are ready before any control is built.
                game.Tick();
                Frame frame = new Frame(5, 5, 1270, 710);
                List<Control> clicks = new List<Control>();
                Button[] buttons = new Button[4];
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i] = new Button(435, 225 + 50 * i, 400, 50);
                    buttons[i].Text = "Button " + i;
                    buttons[i].BackTexture = GameCore.mContent.Load<Texture2D>("Content\\Hud\\LabelBack");
                    // Each Click records its sender, so the final assertion checks both which
                    // button was clicked and how many times.
                    buttons[i].ControlEvent += (sender, e) => { if (e == ControlEvents.Click) clicks.Add(sender); };
                    frame.AddChildControl(buttons[i]);
                    // Hiding the first button forces focus navigation to skip over it.
                    if (i == 0)
                        buttons[i].Hide();
                }
                game.Drive(frame);
                game.Hold(1);
                // Before any input is given, the test expects focus to rest on the last visible
                // button.
                Assert.Same(buttons[3], frame.FocusedControl);

                // Down wraps past the hidden first button; held, it repeats only after 0.3 s.
                game.Hold(21, Keys.Down);
                // At 1/60 s per tick, 21 ticks is 0.35 s. The first Down moves focus from 3 and
                // wraps past hidden 0 to 1. One repeat after 0.3 s then moves it to 2.
                Assert.Same(buttons[2], frame.FocusedControl);
                // Down is released before the pad is used, so keyboard and pad input are never
                // mixed in one tick.
                game.Hold(1);
                game.Pad(1, Buttons.DPadUp);
                Assert.Same(buttons[1], frame.FocusedControl);
                game.Pad(1);

                // A held for two ticks still yields one click, and Enter yields the second click,
                // which gives exactly two clicks on buttons[1].
                game.Pad(2, Buttons.A);
                game.Pad(1);
                game.Press(Keys.Enter);
                Assert.Equal(new Control[] { buttons[1], buttons[1] }, clicks);
            }
        }

        [Fact]
        public void TextBoxTakesTypedAndChosenLettersDeletesAndEndsOnEnter()
        {
            using (TestGame game = new TestGame())
            {
                game.Tick();
                Frame frame = new Frame(300, 300, 680, 200);
                TextBox box = new TextBox(0, 115, 680, 50);
                // With a limit of 3, the Z typed once "H1B" is full adds nothing.
                box.MaxChars = 3;
                frame.AddChildControl(box);
                // Setting IsEditing directly sends keys to the box without first focusing it and
                // pressing A.
                box.IsEditing = true;
                game.Drive(frame);

                game.Press(Keys.H);
                // D1 is the top-row 1 key and enters the digit '1'.
                game.Press(Keys.D1);
                Assert.Equal("H1", box.Text);
                game.Hold(2, Keys.Down);        // one step while held: 'A' becomes 'B'
                game.Press(Keys.Right);         // accept it
                game.Press(Keys.Z);             // full
                Assert.Equal("H1B", box.Text);
                // Left and then Back together take "H1B" to "H", removing two characters.
                game.Press(Keys.Left);
                game.Press(Keys.Back);
                Assert.Equal("H", box.Text);
                // Once Enter ends editing, typed keys no longer reach the text, as the J press
                // shows.
                game.Press(Keys.Enter);
                Assert.False(box.IsEditing);
                game.Press(Keys.J);
                Assert.Equal("H", box.Text);
            }
        }

        [Fact]
        public void TrackBarValueMovesWithLeftRightWithinRange()
        {
            using (TestGame game = new TestGame())
            {
                game.Tick();
                Frame frame = new Frame(5, 5, 1270, 710);
                // The label and button only surround the bar as on an options screen. The bar is
                // focused directly, so they play no part in the assertions.
                new Label(385, 240, 500, 50, frame).Text = "Sound Volume";
                TrackBar bar = new TrackBar(385, 290, 500, 50, frame);
                bar.FillTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\BarBaseFillSideThin");
                bar.Value = 0.5f;
                new Button(435, 630, 400, 50, frame).Text = "Main Menu";
                frame.FocusControl(bar);
                game.Drive(frame);

                // Twelve held ticks take 0.5 to 0.7. Sixty ticks of Left would carry it far past
                // 0, so the next assertion checks that the value stops at 0.
                game.Hold(12, Keys.Right);
                Assert.Equal(0.7f, bar.Value, 3);
                game.Hold(60, Keys.Left);
                Assert.Equal(0f, bar.Value);
                // Left and Right change the bar's value rather than moving focus to the label or
                // button.
                Assert.Same(bar, frame.FocusedControl);
            }
        }

        [Fact]
        public void TrackBarDraggedWithTheMouseFollowsItsFillDirection()
        {
            using (TestGame game = new TestGame())
            {
                game.Tick();
                Frame frame = new Frame(5, 5, 1270, 710);
                // The frame's (5, 5) offset puts the bar at screen x 105–155 and y 105–305. Mouse
                // y 155 is therefore 50 of 200 pixels down, a quarter, and filling bottom to top
                // gives 1 − 0.25 = 0.75.
                TrackBar bar = new TrackBar(100, 100, 50, 200, frame);
                bar.FillDirection = TrackBarFillDirection.BottomToTop;
                // A quarter of the way down the bar is three quarters up from where it fills.
                Mouse.SetState(new MouseState(130, 155, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
                // A tick lets the game poll the new mouse state before ProcessMouse is called
                // directly with a drag of the left button.
                game.Tick();
                frame.ProcessMouse(MouseEvent.MouseDragged, MouseButtons.LeftButton);
                // The mouse is reset so the pressed left button does not carry into later ticks or
                // tests.
                Mouse.SetState(new MouseState());
                Assert.Equal(0.75f, bar.Value, 3);
            }
        }

        [Fact]
        public void ColorSelectorValueFollowsTheSetColour()
        {
            // Only SelectedColor and Value are used here, so no game is created.
            ColorSelector selector = new ColorSelector(0, 0, 400, 50);
            selector.SelectedColor = Color.White;
            // White sits at the top of the scale.
            Assert.Equal(selector.Maximum, selector.Value);
            // Normalised to (0, 191, 255): from blue towards cyan.
            selector.SelectedColor = new Color((byte)100, (byte)150, (byte)200);
            // Value counts whole stretches between key colours and adds the fraction along the
            // current one. Here that is 3 full stretches plus 191/255 of the way from blue to
            // cyan, about 3.749.
            Assert.Equal(3f + 191f / 255f, selector.Value, 3);
            // Orange lies from yellow to red, not on the last stretch from red to white.
            selector.SelectedColor = new Color((byte)255, (byte)128, (byte)0);
            // Yellow sits at 6 and red at 7. A green of 128 puts orange 128/255 short of red,
            // about 6.498.
            Assert.Equal(7f - 128f / 255f, selector.Value, 3);
        }

        [Fact]
        public void LabelTakesTextAfterNullDropsItsAnimatorAndWrapsWordsWithTabs()
        {
            using (TestGame game = new TestGame())
            {
                game.Tick();
                Label label = new Label(0, 0, 100, 50);
                // Setting null first checks that the label still takes ordinary text afterwards.
                label.Text = null;
                label.Text = "Hi";
                Assert.Equal("Hi", label.Text);
                // A null animator stays null rather than being replaced.
                label.ControlAnimator = null;
                Assert.Null(label.ControlAnimator);

                // Six 16-pixel characters fit in 100; the tab counts as four spaces.
                label.Text = "abc d\te";
                label.NewLineMode = NewLineMode.Auto;
                // "abc d" plus a tab and "e" becomes "abc d    e", ten characters or 160 pixels,
                // which is too wide for 100. Breaking after "abc" leaves "d    e", six characters
                // or 96 pixels, which fits.
                Assert.Equal(new[] { "abc", "d    e" }, label.TextLines);
            }
        }

        [Fact]
        public void CameraMapsWorldToScreenAndBack()
        {
            using (TestGame game = new TestGame())
            {
                game.Tick();
                // 148 world units span the 720 pixels; the view centre sits at world (0, 60).
                Vector2 pixel = GameCore.mCamera.WorldToScreenLocation(new Vector3(37, 97, 0));
                // 720 pixels over 148 units is about 4.865 pixels per unit. X: 37 units is 180
                // pixels right of the 640 centre, giving 820. Y: 97 − 60 = 37 units up is 180
                // pixels above the 360 centre, giving 180.
                Assert.Equal(820f, pixel.X, 2);
                Assert.Equal(180f, pixel.Y, 2);
                // The round trip must return the same world point, with Z back at 0.
                Vector3 back = GameCore.mCamera.ScreenToWorldLocation(new Vector2(820, 180), true);
                Assert.Equal(37f, back.X, 3);
                Assert.Equal(97f, back.Y, 3);
                Assert.Equal(0f, back.Z, 3);
                // The top-left pixel is 640 pixels left of centre, 640 / 4.865 ≈ 131.6 = 74 × 16/9
                // units, and 360 pixels up, which is 74 units above 60, giving 134.
                Vector3 corner = GameCore.mCamera.ScreenToWorldLocation(new Vector3(0, 0, 0));
                Assert.Equal(-74f * 16f / 9f, corner.X, 2);
                Assert.Equal(134f, corner.Y, 2);
            }
        }

        [Fact]
        public void ScreenOpensAndClosesAndReportsItsNextState()
        {
            using (TestGame game = new TestGame())
            {
                game.Tick();
                PlainScreen screen = new PlainScreen(game);
                // The screen is not added to the game's components, so the test calls its
                // LoadContent, Update and rendering itself.
                screen.LoadContent();
                GameStateSwitch menu = new GameStateSwitch("MainMenu");
                // Update returns this switch on the tick a transition completes and
                // GameStateSwitch.None on every other tick.
                screen.mNextState = menu;
                List<GameStateSwitch> results = new List<GameStateSwitch>();
                game.OnUpdate = t => results.Add(screen.Update(t));
                game.OnDraw = () => { screen.BeginRender(); screen.Render(); screen.EndRender(); };

                screen.Open();
                // Opening lasts 15 ticks: after 14 the screen is still Opening, and the 15th tick
                // opens it.
                for (int i = 0; i < 14; i++)
                    game.Tick();
                Assert.Equal(ScreenState.Opening, screen.ScreenState);
                game.Tick();
                Assert.Equal(ScreenState.Opened, screen.ScreenState);
                game.Tick();
                // Close is called after one tick in the Opened state; fifteen further ticks reach
                // Closed.
                screen.Close();
                for (int i = 0; i < 15; i++)
                    game.Tick();
                Assert.Equal(ScreenState.Closed, screen.ScreenState);

                // 14 + 1 + 1 + 15 = 31 updates. Index 14 is the tick that finished opening and
                // index 30 the tick that finished closing, so only those two return the switch.
                Assert.Equal(31, results.Count);
                for (int i = 0; i < results.Count; i++)
                    Assert.Equal(i == 14 || i == 30 ? menu : GameStateSwitch.None, results[i]);
            }
        }

        [Fact]
        public void ParticleSystemReadFromXmlSpawnsBurstsThatExpire()
        {
            using (TestGame game = new TestGame())
            {
                game.Tick();
                // The particle system is loaded through the content manager, and its name, blend
                // mode and minimum colour come from that asset.
                ParticleSystem system = GameCore.mContent.Load<ParticleSystem>(@"Content\Particle Systems\LeechResourcesP1");
                Assert.Equal("LeechResourcesP1", system.SystemName);
                Assert.Equal(SpriteBlendMode.Additive, system.SpriteBlendMode);
                Assert.Equal(new Color(40, 200, 40, 200), system.MinColor);
                // Every other load in these tests names its path from "Content\\", so the texture
                // name read from the asset gets the same prefix before LoadContent uses it.
                system.TextureFile = "Content\\" + system.TextureFile;
                system.Initialize();
                system.LoadContent();
                // Before any burst, the whole pool of 80 particles is free.
                Assert.Equal(20 * 4, system.FreeParticleCount);

                game.OnUpdate = t => system.Update(t);
                game.OnDraw = () => system.Draw(GameCore.mGameTime);
                system.AddParticles(new Vector2(10, 20));  // before the 0.05 s delay: nothing
                Assert.Equal(0, system.ActiveParticleCount);
                // Four ticks pass the 0.05 s delay, which is three ticks at 1/60 s.
                for (int i = 0; i < 4; i++)
                    game.Tick();
                system.AddParticles(new Vector2(10, 20));
                system.AddParticles(new Vector2(10, 20));  // the delay holds back the second
                // The second call comes in the same tick and is held back, so only one burst of 2
                // to 4 particles is live.
                Assert.InRange(system.ActiveParticleCount, 2, 4);
                for (int i = 0; i < 29; i++)
                    game.Tick();
                Assert.InRange(system.ActiveParticleCount, 2, 4);
                // After 47 ticks in all, every particle has expired and gone back to the free
                // pool.
                for (int i = 0; i < 14; i++)
                    game.Tick();
                Assert.Equal(0, system.ActiveParticleCount);
                Assert.Equal(20 * 4, system.FreeParticleCount);

                system.AddParticles(new Vector2(10, 20));
                // Freeing all particles returns the pool to 80 without waiting for them to expire.
                system.FreeAllParticles();
                Assert.Equal(20 * 4, system.FreeParticleCount);
            }
        }
    }
}
