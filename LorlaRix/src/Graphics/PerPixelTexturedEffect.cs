/*
 * Wraps a loaded shader for per-pixel lit, textured drawing. Each property caches its value and
 * pushes it straight to a matching shader parameter, and the getters return the cached value. The
 * parameter handles are looked up in InitializeParameters, so the setters depend on that having
 * run; before it, each handle is null and setting a property throws. Subclasses such as
 * NormalMappingEffect override LoadEffect to load another shader file and add their own parameters
 * before calling this InitializeParameters.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LorlaRix.Graphics;

namespace LorlaRix.Graphics
{
    public class PerPixelTexturedEffect : AlteredEffect
    {
        /// <summary>
        /// This is a mutable static, so changing it before LoadEffect runs changes which asset
        /// every instance loads.
        /// </summary>
        public static string PerPixelTextureEffectFilePath = @"Content\PerPixelTextured";

        #region Attributes

        private Texture mTexture;
        private Vector3 mCameraPosition;
        private Vector3 mLightPosition;
        private float mSpecularPower;
        private float mSpecularIntensity;
        private Color mDiffuseLightColor;
        private Color mSpecularLightColor;
        private Color mAmbientLightColor;

        /// <summary>
        /// These handles belong to the loaded Effect and are kept so the setters avoid a name
        /// lookup on every assignment.
        /// </summary>
        protected EffectParameter mTextureParam;
        protected EffectParameter mCameraPositionParam;
        protected EffectParameter mLightPositionParam;
        protected EffectParameter mSpecularPowerParam;
        protected EffectParameter mSpecularIntensityParam;
        protected EffectParameter mDiffuseLightColorParam;
        protected EffectParameter mSpecularLightColorParam;
        protected EffectParameter mAmbientLightColorParam;

        #endregion

        #region Properties

        public Texture Texture
        {
            get { return mTexture; }
            set
            {
                mTexture = value;
                mTextureParam.SetValue(mTexture);
            }
        }

        public Vector3 CameraPosition
        {
            get { return mCameraPosition; }
            set
            {
                mCameraPosition = value;
                mCameraPositionParam.SetValue(mCameraPosition);
            }
        }

        public Vector3 LightPosition
        {
            get { return mLightPosition; }
            set
            {
                mLightPosition = value;
                mLightPositionParam.SetValue(mLightPosition);
            }
        }

        /// <summary>
        /// This value goes to the shader parameter "MaterialSpecularPower", and SpecularIntensity
        /// goes to "LightSpecularIntensity".
        /// </summary>
        public float SpecularPower
        {
            get { return mSpecularPower; }
            set
            {
                mSpecularPower = value;
                mSpecularPowerParam.SetValue(mSpecularPower);
            }
        }

        public float SpecularIntensity
        {
            get { return mSpecularIntensity; }
            set
            {
                mSpecularIntensity = value;
                mSpecularIntensityParam.SetValue(mSpecularIntensity);
            }
        }

        public Color DiffuseLightColor
        {
            get { return mDiffuseLightColor; }
            set
            {
                mDiffuseLightColor = value;
                // Colors are sent as Vector4 with each channel scaled from 0–255 to 0–1;
                // DiffuseLightColor maps to "LightDiffuseColor".
                mDiffuseLightColorParam.SetValue(mDiffuseLightColor.ToVector4());
            }
        }

        public Color SpecularLightColor
        {
            get { return mSpecularLightColor; }
            set
            {
                mSpecularLightColor = value;
                // This sets the shader parameter "MaterialSpecularColor", even though the property
                // is called SpecularLightColor.
                mSpecularLightColorParam.SetValue(mSpecularLightColor.ToVector4());
            }
        }

        public Color AmbientLightColor
        {
            get { return mAmbientLightColor; }
            set
            {
                mAmbientLightColor = value;
                mAmbientLightColorParam.SetValue(mAmbientLightColor.ToVector4());
            }
        }

        #endregion

        #region Content Management

        protected override void LoadEffect()
        {
            mEffect = GameCore.mContent.Load<Effect>(PerPixelTextureEffectFilePath);
        }

        /// <summary>
        /// The handles are fetched first and base.InitializeParameters is called last, so any work
        /// the base class does there finds these fields already set.
        /// </summary>
        protected override void InitializeParameters()
        {
            mTextureParam = mEffect.Parameters["DiffuseTexture"];
            mCameraPositionParam = mEffect.Parameters["CameraPosition"];

            mSpecularPowerParam = mEffect.Parameters["MaterialSpecularPower"];
            mSpecularIntensityParam = mEffect.Parameters["LightSpecularIntensity"];

            mCameraPositionParam = mEffect.Parameters["CameraPosition"];
            mLightPositionParam = mEffect.Parameters["LightPosition"];

            mDiffuseLightColorParam = mEffect.Parameters["LightDiffuseColor"];
            mSpecularLightColorParam = mEffect.Parameters["MaterialSpecularColor"];
            mAmbientLightColorParam = mEffect.Parameters["AmbientLightColor"];

            base.InitializeParameters();
        }

        #endregion
    }
}
