/*
 * Sets up a box-blur post-process pass. It loads the BoxBlur effect, caches its source-size,
 * texel-size and blur-direction parameters, and pushes the current field values into them. The
 * SourceSize and BlurDirection setters store a changed value and write it straight to the cached
 * parameter, which keeps the shader in step with the properties. Those setters need
 * InitializeParameters to have run first, because the parameter handles are null until then.
 */
using LorlaRix;
using LorlaRix.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Swarm
{
    public class BoxBlurPostProcess : AlteredPostProcessEffect
    {
        private Vector2 m_oSourceSize = new Vector2(1280.0f, 720.0f);
        public Vector2 SourceSize
        {
            get { return m_oSourceSize; }
            set
            {
                if (value != m_oSourceSize)
                {
                    m_oSourceSize = value;

                    // Texel size is the reciprocal of the source size, the texture-coordinate step
                    // across one pixel; for example, 1280x720 gives (0.00078125, 0.00138888887).
                    m_oTexelSize = new Vector2(1.0f / m_oSourceSize.X, 1.0f / m_oSourceSize.Y);
                    
                    m_oSourceSizeParam.SetValue(m_oSourceSize);
                    m_oTexelSizeParam.SetValue(m_oTexelSize);
                }
            }
        }

        /// <summary>
        /// The default equals the reciprocal of the default source size, so the two agree before
        /// SourceSize is ever assigned.
        /// </summary>
        private Vector2 m_oTexelSize = new Vector2(0.00078125f, 0.00138888887f);
        public Vector2 TexelSize
        {
            get { return m_oTexelSize; }
        }

        private Vector2 m_oBlurDirection = new Vector2(1.0f, 0.0f);
        public Vector2 BlurDirection
        {
            get { return m_oBlurDirection; }
            set 
            {
                if (value != m_oBlurDirection)
                {
                    m_oBlurDirection = value;
                    m_oBlurDirectionParam.SetValue(m_oBlurDirection);
                }
            }
        }

        private EffectParameter m_oSourceSizeParam;
        private EffectParameter m_oTexelSizeParam;
        private EffectParameter m_oBlurDirectionParam;
        private EffectParameter m_oBlurAmountTextureParam;

        private Texture m_oBlurAmountTexture;

        protected override void LoadEffect()
        {
            mEffect = GameCore.mContent.Load<Effect>("Content\\Effects\\BoxBlur");
        }

        protected override void InitializeParameters()
        {
            m_oSourceSizeParam = mEffect.Parameters["g_PPSourceSize"];
            m_oTexelSizeParam = mEffect.Parameters["g_TexelSize"];
            m_oBlurDirectionParam = mEffect.Parameters["g_BlurDim"];

            // This pushes the field values so the shader starts with the same state the properties
            // report, since the setters only write on change.
            m_oBlurDirectionParam.SetValue(m_oBlurDirection);
            m_oSourceSizeParam.SetValue(m_oSourceSize);
            m_oTexelSizeParam.SetValue(m_oTexelSize);

            mEffect.CurrentTechnique = mEffect.Techniques["BoxBlur"];

            base.InitializeParameters();
        }
    }
}
