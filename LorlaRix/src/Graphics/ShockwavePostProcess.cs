//3D
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using LorlaRix;
using LorlaRix.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// This post-process drives a shader from C# properties. Each setter stores its value and
    /// writes it straight to an effect parameter, and the view-direction and colour settings choose
    /// between three named techniques.
    /// </summary>
    public class ShockwavePostProcess : AlteredPostProcessEffect
    {
        #region Static Variables
        /// <summary>
        /// This is the content name of the effect. EffectPath changes it for every instance, but
        /// the change only affects effects that LoadEffect loads afterwards.
        /// </summary>
        private static string ms_szEffectPath = "Shockwave";
        #endregion
        #region Static Accessors
        public static string EffectPath
        {
            get { return ms_szEffectPath; }
            set { ms_szEffectPath = value; }
        }
        #endregion
        #region Local Variables
        #region Wave
        /// <summary>
        /// These are half the ring's width and the ring's distance from WaveOrigin; WaveDist turns
        /// the pair into five shader distances.
        /// </summary>
        private float m_fWaveHalfWidth = 40;
        private float m_fWaveDist = 50;

        /// <summary>
        /// The defaults assume a 1280 by 720 screen, and MaxDist is its diagonal, about 1468.6.
        /// </summary>
        private Vector2 m_oScreenSize = new Vector2(1280, 720);
        private float m_fMaxDist = new Vector2(1280, 720).Length();

        private bool m_bViewDirection = false;

        /// <summary>
        /// This is the screen centre, (640, 360).
        /// </summary>
        private Vector2 m_oWaveOrigin = new Vector2(1280 / 2, 720 / 2);
        #endregion
        #region Distortion
        private float m_fDistortionPower = 0.25f;
        #endregion
        private Color m_oWaveColor = Color.White;

        /// <summary>
        /// InitializeParameters looks these up by name. Every property setter writes to one of
        /// them, so the setters need that lookup to have run first.
        /// </summary>
        protected EffectParameter m_oStartDistParam;
        protected EffectParameter m_oLowerMiddleDistParam;
        protected EffectParameter m_oWaveDistParam;
        protected EffectParameter m_oUpperMiddleDistParam;
        protected EffectParameter m_oEndDistParam;

        protected EffectParameter m_oViewDirectionParam;
        protected EffectParameter m_oWavePixelOriginParam;

        protected EffectParameter m_oScreenSizeParam;
        protected EffectParameter m_oTexelSizeParam;

        protected EffectParameter m_oDistortionPowerParam;
        protected EffectParameter m_oWaveColorParam;
        #endregion
        #region Properties
        #region Wave
        public float WaveHalfWidth
        {
            get { return m_fWaveHalfWidth; }
            set
            {
                m_fWaveHalfWidth = value;
                // Reassigning WaveDist to itself re-sends all five distances using the new width.
                WaveDist = WaveDist; //Update parameters
            }
        }

        public float WaveDist
        {
            get { return m_fWaveDist; }
            set
            {
                m_fWaveDist = value;
                // These are five points across the ring; with the defaults of 50 and 40 they are
                // 10, 30, 50, 70 and 90.
                m_oStartDistParam.SetValue(m_fWaveDist - m_fWaveHalfWidth);
                m_oLowerMiddleDistParam.SetValue(m_fWaveDist - m_fWaveHalfWidth * 0.5f);
                m_oWaveDistParam.SetValue(m_fWaveDist);
                m_oUpperMiddleDistParam.SetValue(m_fWaveDist + m_fWaveHalfWidth * 0.5f);
                m_oEndDistParam.SetValue(m_fWaveDist + m_fWaveHalfWidth);
            }
        }

        public bool ViewDirection
        {
            get { return m_bViewDirection; }
            set
            {
                // Only a change switches the technique, so setting the same value again does
                // nothing.
                if (m_bViewDirection != value)
                {
                    m_bViewDirection = value;
                    if (m_bViewDirection)
                        mEffect.CurrentTechnique = mEffect.Techniques["ShockwaveViewDirection"];
                    else
                    {
                        // The colored technique is only chosen when the colour is not white. White
                        // uses the plain technique, and the tint is treated as a no-op. The colour
                        // is uploaded here, since it may have been set while ViewDirection was on.
                        m_oWaveColorParam.SetValue(WaveColor.ToVector4());
                        if (WaveColor == Color.White)
                            mEffect.CurrentTechnique = mEffect.Techniques["Shockwave"];
                        else
                            mEffect.CurrentTechnique = mEffect.Techniques["ShockwaveColored"];
                    }
                }
            }
        }

        public Vector2 WaveOrigin 
        {
            get { return m_oWaveOrigin; }
            set 
            { 
                m_oWaveOrigin = value;
                m_oWavePixelOriginParam.SetValue(m_oWaveOrigin);
            }
        }
        public Vector2 ScreenSize 
        {
            get { return m_oScreenSize; }
            set 
            { 
                m_oScreenSize = value;
                // MaxDist follows the screen diagonal. TexelSize is the size of one pixel in
                // texture coordinates, which is 1/1280 by 1/720 for the defaults.
                m_fMaxDist = m_oScreenSize.Length();

                m_oScreenSizeParam.SetValue(m_oScreenSize);
                m_oTexelSizeParam.SetValue(new Vector2(1 / m_oScreenSize.X, 1 / m_oScreenSize.Y));
            }
        }
        public float MaxDist
        {
            get { return m_fMaxDist; }
        }
        #endregion
        #region Distortion
        public float DistortionPower
        {
            get { return m_fDistortionPower; }
            set
            {
                m_fDistortionPower = value;
                m_oDistortionPowerParam.SetValue(m_fDistortionPower);
            }
        }
        #endregion
        public Color WaveColor
        {
            get { return m_oWaveColor; }
            set
            {
                // While ViewDirection is on, the technique is left alone and the colour parameter
                // is not sent to the shader. Only the field is stored, and the ViewDirection
                // setter picks the technique from it and uploads it when ViewDirection is turned
                // off.
                if (!m_bViewDirection && m_oWaveColor != value)
                {
                    if (value == Color.White)
                    {
                        mEffect.CurrentTechnique = mEffect.Techniques["Shockwave"];
                    }
                    else
                    {
                        mEffect.CurrentTechnique = mEffect.Techniques["ShockwaveColored"];
                    }
                    m_oWaveColorParam.SetValue(value.ToVector4());
                }
                m_oWaveColor = value;
            }
        }
        #endregion
        /// <summary>
        /// Constructor for the Shockwave
        /// </summary>
        public ShockwavePostProcess()
            : base()
        {
        }
        /// <summary>
        /// Loads the Effect file from the Content manager.
        /// </summary>
        protected override void LoadEffect()
        {
            // The effect loads through the shared content manager using the static path, so
            // EffectPath must be set before this runs to pick a different effect.
            mEffect = GameCore.mContent.Load<Effect>(ms_szEffectPath);
        }
        /// <summary>
        /// Looks up the parameters of the Effect file used by this post process.
        /// </summary>
        protected override void InitializeParameters()
        {
            // These names must match the shader's parameter names.
            m_oStartDistParam = mEffect.Parameters["StartDist"];
            m_oLowerMiddleDistParam = mEffect.Parameters["LowerMiddleDist"];
            m_oWaveDistParam = mEffect.Parameters["WaveDist"];
            m_oUpperMiddleDistParam = mEffect.Parameters["UpperMiddleDist"];
            m_oEndDistParam = mEffect.Parameters["EndDist"];

            m_oWavePixelOriginParam = mEffect.Parameters["WavePixelOrigin"];

            m_oScreenSizeParam = mEffect.Parameters["ScreenSize"];
            m_oTexelSizeParam = mEffect.Parameters["TexelSize"];

            m_oDistortionPowerParam = mEffect.Parameters["DistortionPower"];
            m_oWaveColorParam = mEffect.Parameters["WaveColor"];

            base.InitializeParameters();
        }
    }
}
