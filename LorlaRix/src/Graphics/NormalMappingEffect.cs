using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using LorlaRix.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// Adds a normal map to the base lighting parameters, loads its own effect file and selects the
    /// "NormalMapping" technique.
    /// </summary>
    public class NormalMappingEffect : PerPixelTexturedEffect
    {
        public static string NormalMappingEffectFilePath = @"Content\NormalMapping";

        private Texture mNormalMap;

        // Use these to store references to the values we pass to shader parameters, since we'll need this reference
        // again when setting effect parameters in our Draw() calls
        protected EffectParameter mNormalMapParam;

        public Texture NormalMap
        {
            get { return mNormalMap; }
            set 
            {
                mNormalMap = value;
                mNormalMapParam.SetValue(mNormalMap);
            }
        }

        #region Content Management

        protected override void LoadEffect()
        {
            mEffect = GameCore.mContent.Load<Effect>(NormalMappingEffectFilePath);
        }

        protected override void InitializeParameters()
        {
            mNormalMapParam = mEffect.Parameters["NormalMap"];

            base.InitializeParameters();

            // The technique is set after the base chain has run, so it is the one selected when
            // initialisation returns.
            mEffect.CurrentTechnique = mEffect.Techniques["NormalMapping"];
        }

        #endregion
    }
}
