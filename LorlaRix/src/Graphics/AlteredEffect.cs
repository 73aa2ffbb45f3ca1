using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.Graphics
{
    /// <summary>
    /// A wrapper around an effect that keeps its world, view and projection parameters in sync.
    /// </summary>
    public abstract class AlteredEffect
    {
        #region Fields
        /// <summary>
        /// Set by LoadEffect in subclasses. While it is null, the draw methods return early and no
        /// parameter handles are fetched.
        /// </summary>
        protected Microsoft.Xna.Framework.Graphics.Effect mEffect;

        // Primary parameters of the effect
        protected EffectParameter mWorldParam;
        protected EffectParameter mViewParam;
        protected EffectParameter mProjectionParam;

        // Combination parameters of the effect
        protected EffectParameter mWorldViewParam;
        protected EffectParameter mWorldViewProjectionParam;

        // Primary parameter values of the effect
        protected Matrix mWorld = Matrix.Identity;
        protected Matrix mView = Matrix.Identity;
        protected Matrix mProjection = Matrix.Identity;
        #endregion

        /// <summary>
        /// Loads all resources needed for the effect, like content.
        /// </summary>
        protected abstract void LoadEffect();

        #region Accessors
        /// <summary>
        /// Gets the effect (including Effect sub-classes) to be rendered.
        /// </summary>
        /// <value>The effect (including Effect sub-classes) to be rendered.</value>
        public virtual Microsoft.Xna.Framework.Graphics.Effect Effect { get { return mEffect; } }

        /// <summary>
        /// Gets or sets the world Matrix for this effect.
        /// </summary>
        /// <remarks>
        /// Automatically sets the other world-based Matrix properties of this Effect.
        /// </remarks>
        /// <value>The world Matrix for this effect.</value>
        public virtual Matrix World
        {
            get
            {
                return mWorld;
            }
            set
            {
                mWorld = value;
                // The matrices are composed row-vector style, world, then view, then projection.
                // The combined parameters are recomputed here so the shader never sees a stale
                // product.
                mWorldParam.SetValue(mWorld);
                mWorldViewParam.SetValue(mWorld * mView);
                mWorldViewProjectionParam.SetValue(mWorld * mView * mProjection);
            }
        }

        /// <summary>
        /// Gets or sets the view Matrix for this effect.
        /// </summary>
        /// <remarks>
        /// Automatically sets the other view-based Matrix properties of this Effect.
        /// </remarks>
        /// <value>The view Matrix for this effect.</value>
        public virtual Matrix View
        {
            get
            {
                return mView;
            }
            set
            {
                mView = value;
                mViewParam.SetValue(mView);
                mWorldViewParam.SetValue(mWorld * mView);
                // Only the products that include the view are refreshed. The Projection setter
                // skips WorldView because WorldView does not depend on projection.
                mWorldViewProjectionParam.SetValue(mWorld * mView * mProjection);
            }
        }

        /// <summary>
        /// Gets or sets the projection Matrix for this effect.
        /// </summary>
        /// <remarks>
        /// Automatically sets the other projection-based Matrix properties of this Effect.
        /// </remarks>
        /// <value>The projection Matrix for this effect.</value>
        public virtual Matrix Projection
        {
            get
            {
                return mProjection;
            }
            set
            {
                mProjection = value;
                mProjectionParam.SetValue(mProjection);
                mWorldViewProjectionParam.SetValue(mWorld * mView * mProjection);
            }
        }
        #endregion // end Accessors #region

        #region Initialization
        /// <summary>
        /// Loads all resources needed for the effect, like content, and initializes its parameters.
        /// </summary>
        public void Initialize()
        {
            // The order matters: the parameter handles can only be fetched after LoadEffect has
            // assigned mEffect.
            LoadEffect();                                           // Load the effect, subclass-specific
            InitializeParameters();                                 // Initialize matrices and other variables
        }

        /// <summary>
        /// Initializes handles for the parameters that every effect requires.
        /// 
        /// Sub-classes should override to add other parameters, and call <code>InitializeParameters()</code> first.
        /// </summary>
        protected virtual void InitializeParameters()
        {                                                           // Just in case this is called when mEffect == null
            // Without an effect the handles stay null, so the World, View and Projection setters
            // must not be used before the effect exists.
            if (mEffect != null)
            {                                                       // Get handles to all of the variables that the effect needs
                // Primary Parameters
                mWorldParam = mEffect.Parameters["World"];
                mViewParam = mEffect.Parameters["View"];
                mProjectionParam = mEffect.Parameters["Projection"];

                // Combination Parameters
                mWorldViewParam = mEffect.Parameters["WorldView"];
                mWorldViewProjectionParam = mEffect.Parameters["WorldViewProjection"];
            }
        }
        #endregion // end Initialization #region

        #region Updating
        /// <summary>
        /// Here so that Effects with logic can override, without subclassing.
        /// 
        /// Runs repeatedly in the update loop, before each render
        /// 
        /// Can be overridden by sub-classes.
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public virtual void Update(GameTime gameTime)
        {

        }
        #endregion // end Updating #region

        #region Drawing
        /// <summary>
        /// Called right before drawing primitives to use the effect.  
        /// This allows it to pass extra parameters into the effect, like 
        /// Texture or LightPosition, or to set its own variables.
        /// </summary>
        public virtual void SetParameters() { }

        /// <summary>
        /// Draws the model using this Effect.
        /// </summary>
        /// <param name="model">The model to draw with this effect</param>
        public virtual void DrawModel(Model model)
        {
            if (mEffect == null)
                return;
            for (int i = 0; i < model.Meshes.Count; i++)
            {
                ModelMesh mesh = model.Meshes[i];
                DrawModelMesh(mesh);
            }
        }

        /// <summary>
        /// Draws the ModelMesh with this effect.
        /// </summary>
        /// <param name="mesh">The mesh to draw with this effect</param>
        public virtual void DrawModelMesh(ModelMesh mesh)
        {
            if (mEffect == null)
                return;

            // The index buffer is shared by every part of the mesh, so it is bound once. The
            // vertex stream is set per part because each part has its own offset, stride and
            // declaration.
            GameCore.mGraphics.GraphicsDevice.Indices = mesh.IndexBuffer;
            for (int j = 0; j < mesh.MeshParts.Count; j++)
            {
                ModelMeshPart part = mesh.MeshParts[j];

                GameCore.mGraphics.GraphicsDevice.VertexDeclaration = part.VertexDeclaration;
                GameCore.mGraphics.GraphicsDevice.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);

                // Transform between model space and world space
                mWorldParam.SetValue(mesh.ParentBone.Transform * mWorld);
                mWorldViewParam.SetValue(mesh.ParentBone.Transform * mWorld * mView);
                mWorldViewProjectionParam.SetValue(mesh.ParentBone.Transform * mWorld * mView * mProjection);

                // In XNA 3.x, parameters must be set before Begin or committed inside a pass.
                // Setting the world matrices first lets this part's transform take effect.
                mEffect.Begin();
                for (int k = 0; k < mEffect.CurrentTechnique.Passes.Count; k++)
                {
                    mEffect.CurrentTechnique.Passes[k].Begin();

                    // Make the verticies and indexes do stuff
                    GameCore.mGraphics.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, 0, part.NumVertices, part.StartIndex, part.PrimitiveCount);

                    mEffect.CurrentTechnique.Passes[k].End();
                }
                mEffect.End();
            }
        }
        #endregion // end Drawing #region
    }
}
