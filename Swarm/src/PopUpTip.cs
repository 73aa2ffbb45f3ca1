/*
 * Defines a tutorial tip entry and the on-screen tip that displays one. PopUpTipEntry is a plain
 * record of a tip's content and focus data. PopUpTip owns a frame with title, text and prompt
 * labels, plus 26 world-space lines: a 24-segment circle around the focus point and two pointer
 * lines from frame corners to that circle. Show fills the labels and computes every line. Update
 * fades the tip in and then waits for A (hide) or B (hide and clear the parent manager). Draw
 * renders the lines and the frame only while the tip is visible. LoadContent must run before the
 * first Draw to give the frame its background texture.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using LorlaRix;
using LorlaRix.Sensor;
using LorlaRix.GUI;
using LorlaRix.Graphics;

namespace Swarm
{
    public class PopUpTipEntry
    {
        public string m_szTitle;
        public string m_szText;
        public float m_fRadiusScaling;
        public PopUpType m_eType;
        public float m_fDelay;
        public object m_oFocusedObject;
        public Type m_oFocusedType;
        public Vector2? m_oFocusedLocation;
        public int m_nWaveRequirement;

        /// <summary>
        /// Shorter form that leaves the wave requirement at 1. Otherwise the fields are copied
        /// exactly as in the nine-argument constructor.
        /// </summary>
        public PopUpTipEntry(string szTitle, string szText, float fRadiusScaling, PopUpType eType, float fDelay, object oFocusedObject, System.Type oFocusedType, Nullable<Vector2> oFocusedLocation)
        {
            m_szTitle = szTitle;
            m_szText = szText;
            m_fRadiusScaling = fRadiusScaling;
            m_eType = eType;
            m_fDelay = fDelay;
            m_oFocusedObject = oFocusedObject;
            m_oFocusedType = oFocusedType;
            m_oFocusedLocation = oFocusedLocation;
            m_nWaveRequirement = 1;
        }

        public PopUpTipEntry(string szTitle, string szText, float fRadiusScaling, PopUpType eType, float fDelay, object oFocusedObject, System.Type oFocusedType, Nullable<Vector2> oFocusedLocation, int nWaveRequirement)
        {
            m_szTitle = szTitle;
            m_szText = szText;
            m_fRadiusScaling = fRadiusScaling;
            m_eType = eType;
            m_fDelay = fDelay;
            m_oFocusedObject = oFocusedObject;
            m_oFocusedType = oFocusedType;
            m_oFocusedLocation = oFocusedLocation;
            m_nWaveRequirement = nWaveRequirement;
        }
    }

    public class PopUpTip
    {
        /// <summary>
        /// Width 740 with x at half the drawing width minus 370 centres the frame horizontally. For
        /// example, with a 1280x720 drawing size the frame sits at (270, 160), 50 pixels above
        /// where a 300-tall box would be centred.
        /// </summary>
        private Frame m_oMainFrame = new Frame(GameCore.mFixedDrawingWidth / 2 - 370, GameCore.mFixedDrawingHeight / 2 - 150 - 50, 740, 325);
        /// <summary>
        /// Label positions are relative to the frame: title at y 15, text from 45 to 270, prompt
        /// from 285 to 310, all inside the 325-pixel height.
        /// </summary>
        private Label m_oTitleLabel = new Label(15, 15, 710, 25);
        private Label m_oTextLabel = new Label(15, 45, 710, 225);
        private Label m_oPromptLabel = new Label(15, 285, 710, 25);

        /// <summary>
        /// Holds the same Line objects as the two arrays below, so moving an array's line also
        /// moves the line that gets drawn.
        /// </summary>
        private List<Line> m_oLineList = new List<Line>();

        /// <summary>
        /// Each circle segment spans 360/24 = 15 degrees.
        /// </summary>
        private const int mc_nCircleSegments = 24;
        private Line[] m_aoCircleLines = new Line[mc_nCircleSegments];
        private Line[] m_aoPointerLines = new Line[2]; // Two lines coming off of the focus ball

        Rectangle m_oOldBounds = Rectangle.Empty;

        private bool m_bDrawLines = true;

        public bool Visible
        {
            get { return m_bVisible; }
        }

        /// <summary>
        /// Passes straight through to the frame. The child labels are placed relative to it, so
        /// they move with the frame.
        /// </summary>
        public Rectangle Bounds
        {
            get { return m_oMainFrame.Bounds; }
            set { m_oMainFrame.Bounds = value; }
        }

        private bool m_bVisible;

        /// <summary>
        /// Seconds since the tip became visible. It drives both the fade-in and the input delay,
        /// and resets to 0 whenever the tip is hidden.
        /// </summary>
        private float mTimeVisible;

        /// <summary>
        /// Loads a font through GameCore.mContent, so the content manager must be ready before a
        /// PopUpTip is constructed.
        /// </summary>
        public PopUpTip()
        {
            m_oOldBounds = m_oMainFrame.Bounds;
            m_aoPointerLines[0] = new Line(Vector2.Zero, Vector2.One);
            m_aoPointerLines[1] = new Line(Vector2.Zero, Vector2.One);
            // Pointer lines are added first and the 24 circle lines after them, giving 26 lines in
            // the list.
            m_oLineList.Add(m_aoPointerLines[0]);
            m_oLineList.Add(m_aoPointerLines[1]);

            // Create the circle lines
            for (int i = 0; i < mc_nCircleSegments; i++)
            {
                // Placeholder endpoints; Show overwrites every line before it is drawn.
                m_aoCircleLines[i] = new Line(Vector2.Zero, Vector2.One);
                m_oLineList.Add(m_aoCircleLines[i]);
            }

            m_oMainFrame.AddChildControl(m_oTitleLabel);
            m_oMainFrame.AddChildControl(m_oTextLabel);
            m_oMainFrame.AddChildControl(m_oPromptLabel);

            m_oTextLabel.Font = GameCore.mContent.Load<SpriteFont>("Content\\Fonts\\HelpFont");
            m_oTextLabel.NewLineSeparation = -9;
            m_oTextLabel.TextScale = 0.675f;
            m_oTextLabel.TextAlign = TextAlign.Left;
            m_oTextLabel.NewLineMode = NewLineMode.Auto;

            m_oPromptLabel.TextScale = 0.8f;
        }

        /// <summary>
        /// This method is used to create and display a tutorial hint that encompasses an object (circle) and points at it with lines.  Use this if the object has a non-trivial radius (e.g. not the Constructor.)
        /// Hints are all drawn with LorlaRix.GameCore.mLineManager so the hints are displayed above all sprites and backgrounds but not HUD.
        /// </summary>
        public void Show(string szTitle, string szText, GameObject oFocusedObject, float fRadiusScaling)
        {
            // The circle radius is the object's bounding sphere radius times the scaling. For
            // example, a radius of 40 with a scaling of 1.8 gives 72.
            Show(szTitle, szText, UtilityFunctions.Vec3ToVec2(oFocusedObject.mPosition), oFocusedObject.ObjectBoundingSphere.Radius * fRadiusScaling);
        }

        /// <summary>
        /// This method is used to create and display a tutorial hint that encompasses an object (circle) and points at it with lines.  Hints are all drawn with LorlaRix.GameCore.mLineManager so the hints are displayed above all sprites and backgrounds but not HUD.
        /// </summary>
        /// <param name="szTitle">The title of the hint.</param>
        /// <param name="szText">The text inside of the hint.</param>
        /// <param name="oLocation">Location of the focus condition of the hint.</param>
        /// <param name="fRadius">The radius the hint's circle.</param>
        public void Show(string szTitle, string szText, Vector2 oLocation, float fRadius)
        {
            // Only the text changes; the tip still waits for Update to see a button press before
            // it hides.
            m_oPromptLabel.Text = "" + '\x80' + " Skip All     " + '\x7F' + " Continue";

            m_bVisible = true;
            m_oTitleLabel.Text = szTitle;
            m_oTextLabel.Text = szText;
            m_oTextLabel.BackTexture = Control.DefaultTexture;
            // Alpha 0 makes the text label's background fully transparent over the frame.
            m_oTextLabel.BackColor = new Color(0, 0, 0, 0);

            // --------------------------- Calculate the circle lines ---------------------------
            float fStep = (360.0f / mc_nCircleSegments);
            Vector2 v2Mark = new Vector2(1.0f, 0.0f);
            for (int i = 0; i < mc_nCircleSegments; i++)
            {
                // Segment i runs from i*15 to (i+1)*15 degrees. The last one, i = 23, ends at 360
                // degrees, which closes the circle where segment 0 began.
                Vector2 v2Point1 = Vector2.Transform(v2Mark, Matrix.CreateRotationZ(MathHelper.ToRadians(i * fStep)));
                Vector2 v2Point2 = Vector2.Transform(v2Mark, Matrix.CreateRotationZ(MathHelper.ToRadians((i + 1) * fStep)));

                // The unit vector is scaled to the radius and then offset by the focus location,
                // so the circle is built in world coordinates.
                v2Point1 = UtilityFunctions.ScaleVectorToLength(v2Point1, fRadius);
                v2Point2 = UtilityFunctions.ScaleVectorToLength(v2Point2, fRadius);
                m_aoCircleLines[i].p1 = oLocation + v2Point1;
                m_aoCircleLines[i].p2 = oLocation + v2Point2;
                // Recalc is called after both endpoints change, here and for the pointer lines
                // below.
                m_aoCircleLines[i].Recalc();
            }

            m_bDrawLines = true;

            // ------------------------- Calculate line positions -------------------------
            int nOffset = 3;
            // The frame centre in screen pixels is converted to world space so it can be compared
            // with oLocation, which is already a world position.
            Vector2 v2Middle = new Vector2(m_oMainFrame.Bounds.X + (m_oMainFrame.Bounds.Width / 2), m_oMainFrame.Bounds.Y + (m_oMainFrame.Bounds.Height / 2));
            Vector2 v2Direction = oLocation - UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(v2Middle, true));
            // The angle from the frame toward the target picks which two frame corners the
            // pointers start from, each inset by nOffset = 3 pixels. A value of exactly 135 falls
            // into the first branch and 225 into the second.
            float fDegrees = MathHelper.ToDegrees(UtilityFunctions.GetAngleOfVector(v2Direction));
            if (fDegrees >= 45 && fDegrees <= 135)
            {
                // For angles from 45 to 135 the pointers start at the two Top corners.
                m_aoPointerLines[0].p1 = UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(new Vector2(m_oMainFrame.Left + nOffset, m_oMainFrame.Top + nOffset)));
                m_aoPointerLines[1].p1 = UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(new Vector2(m_oMainFrame.Right - nOffset, m_oMainFrame.Top + nOffset)));
            }
            else if (fDegrees >= 135 && fDegrees <= 225)
            {
                // For angles from 135 to 225 they start at the two Left corners.
                m_aoPointerLines[0].p1 = UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(new Vector2(m_oMainFrame.Left + nOffset, m_oMainFrame.Top + nOffset)));
                m_aoPointerLines[1].p1 = UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(new Vector2(m_oMainFrame.Left + nOffset, m_oMainFrame.Bottom - nOffset)));
            }
            else if (fDegrees >= 225 && fDegrees <= 315)
            {
                // For angles from 225 to 315 they start at the two Bottom corners.
                m_aoPointerLines[0].p1 = UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(new Vector2(m_oMainFrame.Left + nOffset, m_oMainFrame.Bottom - nOffset)));
                m_aoPointerLines[1].p1 = UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(new Vector2(m_oMainFrame.Right - nOffset, m_oMainFrame.Bottom - nOffset)));
            }
            else
            {
                // Every other angle, including below 45 and above 315, uses the two Right corners.
                m_aoPointerLines[0].p1 = UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(new Vector2(m_oMainFrame.Right - nOffset, m_oMainFrame.Top + nOffset)));
                m_aoPointerLines[1].p1 = UtilityFunctions.Vec3ToVec2(GameCore.mCamera.ScreenToWorldLocation(new Vector2(m_oMainFrame.Right - nOffset, m_oMainFrame.Bottom - nOffset)));
            }

            Vector2 v2Difference1 = oLocation - m_aoPointerLines[0].p1;
            Vector2 v2Difference2 = oLocation - m_aoPointerLines[1].p1;
            // Each pointer is shortened by the radius so it stops on the circle rather than at its
            // centre. For example, a corner 300 units away with radius 72 gives a 228-unit line.
            v2Difference1 = UtilityFunctions.ScaleVectorToLength(v2Difference1, v2Difference1.Length() - fRadius);
            v2Difference2 = UtilityFunctions.ScaleVectorToLength(v2Difference2, v2Difference2.Length() - fRadius);

            m_aoPointerLines[0].p2 = m_aoPointerLines[0].p1 + v2Difference1;
            m_aoPointerLines[1].p2 = m_aoPointerLines[1].p1 + v2Difference2;
            m_aoPointerLines[0].Recalc();
            m_aoPointerLines[1].Recalc();
        }

        public void LoadContent()
        {
            m_oMainFrame.BackColor = Color.White;
            // The frame has no background texture until this runs.
            m_oMainFrame.BackTexture = GameCore.mContent.Load<Texture2D>("Content\\HUD\\ScreenBack");
        }

        public void Draw()
        {
            if (m_bVisible)
            {
                if (m_bDrawLines)
                {
                    // Draw the circle lines
                    GameCore.mLineManager.Draw(m_oLineList, 0.4f, new Color(255, 255, 255, (int)(255 * m_oMainFrame.Opacity)));
                }

                // The frame is drawn in its own Begin/End pair, after the lines.
                GameCore.mSpriteBatch.Begin();
                m_oMainFrame.Draw();
                GameCore.mSpriteBatch.End();
            }
        }

        public PopUpTipManager mParentManager;

        public void Update(GameTime gameTime)
        {
            if (m_bVisible)
            {
                // Time only accumulates while the tip is visible; the else branch resets it once
                // the tip is hidden.
                mTimeVisible += (float)gameTime.ElapsedGameTime.TotalSeconds;
                m_oMainFrame.Update(gameTime);

                // Do some stuff after it is visible a certain amount of time
                float fNewOpacity = System.Math.Min(mTimeVisible, 0.1f) / 0.1f;
                m_oMainFrame.Opacity = m_oPromptLabel.Opacity = m_oTextLabel.Opacity = m_oTitleLabel.Opacity = fNewOpacity;
                // A and B are ignored until the tip has been fully opaque and shown for over 0.5
                // s, so a press in the first half second has no effect.
                if (fNewOpacity == 1.0f && mTimeVisible > 0.5f)
                {
                    // Input is read from the player's own pad index.
                    if (SensorXNAGamePad.WasAJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex))
                    {
                        m_bVisible = false;
                    }
                    else if (SensorXNAGamePad.WasBJustPressed(GameGlobals.Globals.mPlayer.mPlayerIndex))
                    {
                        // B clears every remaining entry in the manager, which matches the "Skip
                        // All" prompt. Without a parent manager, B only hides this tip.
                        if (mParentManager != null)
                            mParentManager.ClearAllEntries();
                        m_bVisible = false;
                    }
                }
            }
            else
            {
                mTimeVisible = 0.0f;
                // Resetting the time and opacity here makes the next Show fade in again from zero.
                m_oMainFrame.Opacity = m_oPromptLabel.Opacity = m_oTextLabel.Opacity = m_oTitleLabel.Opacity = 0.0f;
            }
        }
    }
}
