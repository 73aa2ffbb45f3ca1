/*
 * Loads a variance shadow mapping effect from content and keeps handles to its shader parameters
 * and techniques. The inherited Initialize calls LoadEffect first, which assigns mEffect, and then
 * InitializeParameters, which runs the base lookup of the World, View, Projection, WorldView and
 * WorldViewProjection handles before fetching this effect's own names. Techniques come in high,
 * medium and low quality groups. Each group has a depth technique and per-pixel first-pass and
 * later-pass variants, and only the high and medium groups add normal-mapping variants. Every
 * handle declared here stays null until Initialize has run.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// An effect for variance shadow mapping that loads the shadow mapping shader and the handles to its parameters and techniques.
    /// </summary>
    public class VarianceShadowMappingEffect : AlteredEffect
    {
        #region Variables

        // Shadow Parameters
        EffectParameter m_oShadowTextureParam;
        /// <summary>
        /// Handle for the shadow texture's size, looked up under its own name separately from the
        /// texture itself.
        /// </summary>
        EffectParameter m_oShadowTextureSizeParam;

        EffectParameter m_oDiffuseTextureParam;
        EffectParameter m_oNormalMapTextureParam;

        /// <summary>
        /// These are kept apart from the inherited mWorldViewParam and mWorldViewProjectionParam.
        /// The inherited World, View and Projection setters and DrawModelMesh write only the
        /// inherited handles, never these two.
        /// </summary>
        EffectParameter m_oWorldViewParam;
        EffectParameter m_oWorldViewProjParam;

        EffectParameter m_oCameraPosParam;

        /// <summary>
        /// Ambient light is described by both a color and a direction.
        /// </summary>
        EffectParameter m_oAmbientLightColorParam;
        EffectParameter m_oAmbientLightDirectionParam;
        
        /// <summary>
        /// Material values; the reflectivity handle is fetched later, next to the environment map
        /// lookup, rather than with the others.
        /// </summary>
        EffectParameter m_oMaterialSpecularPowerParam;
        EffectParameter m_oMaterialSpecularColorParam;
        EffectParameter m_oMaterialDiffuseColorParam;
        EffectParameter m_oMaterialEmissiveColorParam;
        EffectParameter m_oMaterialReflectivityParam;

        EffectParameter m_oLightViewProjParam;

        EffectParameter m_oLightDiffuseColorParam;
        EffectParameter m_oLightSpecularIntensityParam;

        /// <summary>
        /// Light placement and shape: position, direction, field of view, the LightLinNearFar
        /// value, distance and angle falloff, and a texture projected from the light.
        /// </summary>
        EffectParameter m_oLightPositionParam;
        EffectParameter m_oLightDirectionParam;
        EffectParameter m_oLightFOVParam;
        EffectParameter m_oLightLinNearFarParam;
        EffectParameter m_oLightDistFalloffParam;
        EffectParameter m_oLightAngleFalloffParam;
        EffectParameter m_oLightProjectionTextureParam;

        EffectParameter m_oLBRAmountParam;
        EffectParameter m_oVSMMinVarianceParam;
        
        /// <summary>
        /// Five high quality techniques: depth, normal mapping and per-pixel, with the last two
        /// each having a FirstPass variant.
        /// </summary>
        EffectTechnique m_oHighQualityDepthTech;
        EffectTechnique m_oHighQualityNormalMappingFirstPassTech;
        EffectTechnique m_oHighQualityNormalMappingTech;
        EffectTechnique m_oHighQualityPerPixelFirstPassTech;
        EffectTechnique m_oHighQualityPerPixelTech;

        EffectTechnique m_oMediumQualityDepthTech;
        EffectTechnique m_oMediumQualityNormalMappingFirstPassTech;
        EffectTechnique m_oMediumQualityNormalMappingTech;
        EffectTechnique m_oMediumQualityPerPixelFirstPassTech;
        EffectTechnique m_oMediumQualityPerPixelTech;

        /// <summary>
        /// The low quality group has only three techniques and no normal-mapping pair.
        /// </summary>
        EffectTechnique m_oLowQualityDepthTech;
        EffectTechnique m_oLowQualityPerPixelFirstPassTech;
        EffectTechnique m_oLowQualityPerPixelTech;

        // Environment Parameters
        EffectParameter m_oEnvironmentMapTextureParam;

        #endregion Variables

        #region Loading Methods

        /// <summary>
        /// Loads the variance shadow mapping effect from content.
        /// </summary>
        protected override void LoadEffect()
        {
            // Variance Shadow Maps
            mEffect = GameCore.mContent.Load<Effect>("Effects\\VSM");
        }

        /// <summary>
        /// Initializes the handles to the parameters and techniques of the variance shadow mapping effect.
        /// </summary>
        protected override void InitializeParameters()
        {
            // Initialize the handles to the shader variables that AlteredEffect takes care of
            base.InitializeParameters();

            // Set up all of the handles to the shader parameters
            m_oShadowTextureParam = Effect.Parameters["texShadow"];         // The shadow texture that we're using, both for rendering and as a passed in argument
            // These lookups go through Effect, which returns mEffect. Unlike the base method,
            // there is no null check, so mEffect must already be assigned when this runs; that is
            // the order the inherited Initialize uses.
            m_oDiffuseTextureParam = Effect.Parameters["DiffuseTexture"];
            m_oNormalMapTextureParam = Effect.Parameters["NormalMap"];

            m_oShadowTextureSizeParam = Effect.Parameters["ShadowTextureSize"];

            // WorldView is fetched under the same name the base method used. WorldViewProj differs
            // from the base's WorldViewProjection, so the two combined-matrix handles can refer to
            // different shader parameters.
            m_oWorldViewParam = Effect.Parameters["WorldView"];
            m_oWorldViewProjParam = Effect.Parameters["WorldViewProj"];

            m_oCameraPosParam = Effect.Parameters["CameraPos"];

            m_oAmbientLightColorParam = Effect.Parameters["AmbientLightColor"];
            m_oAmbientLightDirectionParam = Effect.Parameters["AmbientLightDirection"];

            m_oMaterialSpecularPowerParam = Effect.Parameters["MaterialSpecularPower"];
            m_oMaterialSpecularColorParam = Effect.Parameters["MaterialSpecularColor"];
            m_oMaterialDiffuseColorParam = Effect.Parameters["MaterialDiffuseColor"];
            m_oMaterialEmissiveColorParam = Effect.Parameters["MaterialEmissiveColor"];

            m_oLightViewProjParam = Effect.Parameters["LightViewProj"];

            m_oLightDiffuseColorParam = Effect.Parameters["LightDiffuseColor"];
            m_oLightSpecularIntensityParam = Effect.Parameters["LightSpecularIntensity"];

            m_oLightPositionParam = Effect.Parameters["LightPosition"];
            m_oLightDirectionParam = Effect.Parameters["LightDirection"];
            m_oLightFOVParam = Effect.Parameters["LightFOV"];
            m_oLightLinNearFarParam = Effect.Parameters["LightLinNearFar"];
            m_oLightDistFalloffParam = Effect.Parameters["LightDistFalloff"];
            m_oLightAngleFalloffParam = Effect.Parameters["LightAngleFalloff"];

            m_oLBRAmountParam = Effect.Parameters["LBRAmount"];
            m_oVSMMinVarianceParam = Effect.Parameters["VSMMinVariance"];

            m_oEnvironmentMapTextureParam = Effect.Parameters["EnvironmentMap"];

            m_oMaterialReflectivityParam = Effect.Parameters["MaterialReflectivity"];
            m_oLightProjectionTextureParam = Effect.Parameters["LightProjectionTexture"];


            // Technique setup
            
            // High Quality
            m_oHighQualityDepthTech = Effect.Techniques["DepthHighQuality"];
            // Technique names follow the pattern of kind, then quality, then an optional FirstPass
            // suffix. Renaming a technique in the shader means changing the matching string here.
            m_oHighQualityNormalMappingFirstPassTech = Effect.Techniques["NormalMappingHighQualityFirstPass"];
            m_oHighQualityNormalMappingTech = Effect.Techniques["NormalMappingHighQuality"];
            m_oHighQualityPerPixelFirstPassTech = Effect.Techniques["PerPixelHighQualityFirstPass"];
            m_oHighQualityPerPixelTech = Effect.Techniques["PerPixelHighQuality"];
            
            // Medium Quality
            m_oMediumQualityDepthTech = Effect.Techniques["DepthMediumQuality"];
            m_oMediumQualityNormalMappingFirstPassTech = Effect.Techniques["NormalMappingMediumQualityFirstPass"];
            m_oMediumQualityNormalMappingTech = Effect.Techniques["NormalMappingMediumQuality"];
            m_oMediumQualityPerPixelFirstPassTech = Effect.Techniques["PerPixelMediumQualityFirstPass"];
            m_oMediumQualityPerPixelTech = Effect.Techniques["PerPixelMediumQuality"];
            
            // Low Quality
            m_oLowQualityDepthTech = Effect.Techniques["DepthLowQuality"];
            m_oLowQualityPerPixelFirstPassTech = Effect.Techniques["PerPixelLowQualityFirstPass"];
            m_oLowQualityPerPixelTech = Effect.Techniques["PerPixelLowQuality"];
        }
        #endregion
    }
}
