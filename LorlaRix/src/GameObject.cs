/*
 * A base scene object that moves by a simple per-frame integration step and draws a 3D model, a 2D
 * sprite, or both. Assigning ObjectModel or SpriteTexture caches the derived geometry (root scale,
 * object-space box and corners, sprite half size) and rebuilds the bounding sphere. Draw first
 * culls through IsInViewFrustum. It then rebuilds the cached world matrix only when position,
 * rotation or scale changed, and renders through the camera and sprite batch on GameCore. The
 * world-space axis-aligned box is refreshed only by UpdateTransformMatrix, so it reflects the last
 * call to that method or to Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix
{
    public class GameObject
    {
        /// <summary>
        /// Shared by all instances; Draw adds the vertex count of each drawn model's mesh parts,
        /// and nothing in this class resets it.
        /// </summary>
        public static int mVerticiesRendered = 0;
        public Vector3 mPosition = Vector3.Zero;
        public Vector3 mVelocity = Vector3.Zero;
        public Vector3 mAcceleration = Vector3.Zero;
        public Vector3 mRotation = Vector3.Zero;
        public Vector3 mRotationalVelocity = Vector3.Zero;
        /// <summary>
        /// Uniform scale; set it through ObjectScale so the bounding sphere radius is rebuilt.
        /// </summary>
        private float mScale = 1.0f;
        /// <summary>
        /// Multiplier on the computed sphere radius in every branch of UpdateBoundingSphere.
        /// </summary>
        private float mBoundingRadiusPercentage = 1.0f;
        private Rectangle? m_oSpriteSourceRectangle = null;
        /// <summary>
        /// Per-axis fraction of the sprite half size used for its box; the setter clamps each axis
        /// to 0.0001–1.
        /// </summary>
        private Vector2 m_oSpriteBoundingBoxPercentage = Vector2.One;
        /// <summary>
        /// Half of the source rectangle, or of the whole texture, in pixels; it serves as the draw
        /// origin and sizes both the sprite box and the on-screen test.
        /// </summary>
        private Vector2 m_oSpriteHalfTextureSize = Vector2.Zero;
        public bool bIsAlive = true;
        public float mAlpha = 1.0f;
        /// <summary>
        /// When set, it replaces a BasicEffect's diffuse color for one draw and tints the sprite;
        /// when null, the sprite is drawn white at mAlpha.
        /// </summary>
        public Vector3? mColor = null;
        public BasicDirectionalLight mDirectionalLight1;
        public BasicDirectionalLight mDirectionalLight2;
        public BasicDirectionalLight mDirectionalLight3;
        Model mModel = null;
        Texture2D mSpriteTexture = null;
        /// <summary>
        /// Its center is overwritten with FinalPosition each time ObjectBoundingSphere is read;
        /// only the radius persists from UpdateBoundingSphere.
        /// </summary>
        protected BoundingSphere mBoundingSphere = new BoundingSphere();
        /// <summary>
        /// Filled by decomposing the model root transform; within this class only mRootScale is
        /// read, in UpdateBoundingSphere.
        /// </summary>
        protected Vector3 mRootTranslation = Vector3.Zero;
        protected Vector3 mRootScale = Vector3.One;
        protected Quaternion mRootRotation = Quaternion.Identity;
        /// <summary>
        /// Object-space box around every model vertex, built once per model assignment and without
        /// the root transform.
        /// </summary>
        private BoundingBox m_oOABB = new BoundingBox();
        private bool m_bSnapSpriteToPixelBorder = false;
        private SpriteEffects m_eSpriteEffects = SpriteEffects.None;
        private CollisionCell2D m_oCollisionCell = null;
        private bool m_bIsInViewFrustum = false;
        private Vector2 m_oScreenLocation = Vector2.Zero;

        /// <summary>
        /// World-space box around the transformed m_oOABB corners; it keeps its default value until
        /// a model is assigned.
        /// </summary>
        private BoundingBox m_oAxisAlignedBoundingBox = new BoundingBox();
        private Vector3[] m_aoOABBCorners = null;
        /// <summary>
        /// mLastScale starts at 0, so with any nonzero scale the first UpdateTransformMatrix builds
        /// the scale and combined matrices; position zero matches the identity translation.
        /// </summary>
        protected Vector3 mLastFinalPosition = Vector3.Zero;
        protected Vector3 mLastRotation = Vector3.Zero;
        protected float mLastScale = 0.0f;
        protected Matrix mTransformMatrix = Matrix.Identity;
        protected Matrix mRotationMatrix = Matrix.Identity;
        protected Matrix mTranslateMatrix = Matrix.Identity;
        protected Matrix mScaleMatrix = Matrix.Identity;

        public Model ObjectModel
        {
            get { return mModel; }
            set
            {
                mModel = value;
                // Must come before UpdateBoundingSphere, which reads mRootScale.
                mModel.Root.Transform.Decompose(out mRootScale, out mRootRotation, out mRootTranslation );
                UpdateBoundingSphere();

                // Seeded at the float extremes so that the first vertex sets both bounds.
                Vector3 minVector = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 maxVector = new Vector3(float.MinValue, float.MinValue, float.MinValue);

                foreach (ModelMesh mesh in mModel.Meshes)
                {
                    foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    {
                        Vector3[] points = new Vector3[meshPart.NumVertices];
                        // Using the vertex stride as the step, reads the first three floats of
                        // each vertex, starting at the part's first vertex (stream offset plus
                        // base vertex times stride).
                        mesh.VertexBuffer.GetData(meshPart.StreamOffset + meshPart.BaseVertex * meshPart.VertexStride, points, 0, meshPart.NumVertices, meshPart.VertexStride);

                        for (int i = 0; i < points.Length; i++)
                        {
                            if (points[i].X < minVector.X) { minVector.X = points[i].X; }
                            if (points[i].Y < minVector.Y) { minVector.Y = points[i].Y; }
                            if (points[i].Z < minVector.Z) { minVector.Z = points[i].Z; }

                            if (points[i].X > maxVector.X) { maxVector.X = points[i].X; }
                            if (points[i].Y > maxVector.Y) { maxVector.Y = points[i].Y; }
                            if (points[i].Z > maxVector.Z) { maxVector.Z = points[i].Z; }
                        }
                    }
                }

                m_oOABB = new BoundingBox(minVector, maxVector);
                m_aoOABBCorners = m_oOABB.GetCorners();
                // Runs once per model assignment, so the effects keep this lighting for every
                // later draw.
                SetupLighting();
            }
        }

        public float ObjectScale
        {
            get { return mScale; }
            set { mScale = value;
                UpdateBoundingSphere(); 
            }
        }
        public virtual BoundingSphere ObjectBoundingSphere
        {
            // Only the center follows the current FinalPosition; the radius is whatever
            // UpdateBoundingSphere last produced.
            get {
                    mBoundingSphere.Center.X = FinalPosition.X;
                    mBoundingSphere.Center.Y = FinalPosition.Y;
                    mBoundingSphere.Center.Z = FinalPosition.Z;
                return mBoundingSphere;
            }
        }

        public BoundingBox ObjectAlignedBoundingBox
        {
            get 
            {
                if (ObjectModel != null)
                {
                    return m_oOABB;
                }
                else if (mSpriteTexture != null)
                {
                    // Example: a 64x32 texture at scale 2 with percentage (0.5, 1) gives half size
                    // (32,16), scaled to (64,32), then offset (32,32).
                    Vector2 offset = m_oSpriteHalfTextureSize * ObjectScale;
                    offset.X *= m_oSpriteBoundingBoxPercentage.X;
                    offset.Y *= m_oSpriteBoundingBoxPercentage.Y;

                    BoundingBox localSpriteAABB;
                    // The sprite box is built in world units around mPosition, with Z fixed to
                    // -1..1, rather than cached like the model box.
                    localSpriteAABB.Min.X = mPosition.X - offset.X;
                    localSpriteAABB.Min.Y = mPosition.Y - offset.Y;
                    localSpriteAABB.Min.Z = -1.0f;
                    localSpriteAABB.Max.X = mPosition.X + offset.X;
                    localSpriteAABB.Max.Y = mPosition.Y + offset.Y;
                    localSpriteAABB.Max.Z = 1.0f;

                    return localSpriteAABB;
                }
                // With neither a model nor a sprite, this returns a default box.
                return new BoundingBox();
            }
        }

        public BoundingBox AxisAlignedBoundingBox
        {
            get { return m_oAxisAlignedBoundingBox; }
        }

        public float ObjectBoundingRadiusPercentage
        {
            get { return mBoundingRadiusPercentage; }
            set {
                mBoundingRadiusPercentage = value;
                UpdateBoundingSphere();
            }
        }

        public virtual Vector3 FinalPosition
        { get { return mPosition; } }

        public Texture2D SpriteTexture
        {
            get { return mSpriteTexture; }
            set {
                // Assigning the same texture skips the work; otherwise the half size is refreshed
                // first, because the sphere radius is derived from it.
                if (value != mSpriteTexture)
                {
                    mSpriteTexture = value;
                    UpdateSpriteHalfTextureSize();
                    UpdateBoundingSphere();
                }
            }
        }

        public bool SnapSpriteToPixelBorder
        {
            get { return m_bSnapSpriteToPixelBorder; }
            set {
                m_bSnapSpriteToPixelBorder = value;
            }
        }

        public Rectangle? SpriteSourceRectangle
        {
            get { return m_oSpriteSourceRectangle; }
            set
            {
                // Setting null keeps the old half size unless a texture is set, because
                // UpdateSpriteHalfTextureSize writes only when it has a rectangle or a texture.
                if (value != m_oSpriteSourceRectangle)
                {
                    m_oSpriteSourceRectangle = value;
                    UpdateSpriteHalfTextureSize();
                    UpdateBoundingSphere();
                }
            }
        }

        public SpriteEffects SpriteEffects
        {
            get { return m_eSpriteEffects; }
            set { m_eSpriteEffects = value; }
        }

        public Vector2 SpriteBoundingBoxPercentage
        {
            get { return m_oSpriteBoundingBoxPercentage; }
            set
            {
                if (value != m_oSpriteBoundingBoxPercentage)
                {
                    m_oSpriteBoundingBoxPercentage = value;
                    // Example: (1.5, 0) is stored as (1, 0.0001); the change test above compares
                    // the unclamped value.
                    m_oSpriteBoundingBoxPercentage.X = MathHelper.Clamp(m_oSpriteBoundingBoxPercentage.X, 0.0001f, 1.0f);
                    m_oSpriteBoundingBoxPercentage.Y = MathHelper.Clamp(m_oSpriteBoundingBoxPercentage.Y, 0.0001f, 1.0f);
                    UpdateBoundingSphere();
                }
            }
        }

        public Vector3 Forward
        {
            // Read from the cached rotation matrix, so it reflects mRotation as of the last
            // UpdateTransformMatrix.
            get { return mRotationMatrix.Forward; }
        }

        public Vector3 Right
        {
            get { return mRotationMatrix.Right; }
        }

        public Vector3 Up
        {
            get { return mRotationMatrix.Up; }
        }

        public CollisionCell2D CollisionCell
        {
            get { return m_oCollisionCell; }
            set { m_oCollisionCell = value; }
        }

        public bool IsInViewFrustum
        {
            // Refreshes the screen location before testing, because the sprite and point tests use
            // it.
            get { UpdateScreenLocation(); UpdateInViewFrustum(); return m_bIsInViewFrustum; }
        }

        public Vector2 ScreenLocation
        {
            get { UpdateScreenLocation(); return m_oScreenLocation; }
        }

        private void UpdateInViewFrustum()
        {
            bool bSpriteExtendsInView = false;
            if (mSpriteTexture != null)
            {
                Vector2 halfSize = m_oSpriteHalfTextureSize * ObjectScale;
                // True if any part of the scaled half-size rectangle around the screen location
                // overlaps the drawing area; e.g. width 800, x -10 and half width 16 give 6 > 0,
                // so it counts as visible.
                if (m_oScreenLocation.X + halfSize.X > 0.0f && m_oScreenLocation.X - halfSize.X < GameCore.mFixedDrawingWidth &&
                    m_oScreenLocation.Y + halfSize.Y > 0.0f && m_oScreenLocation.Y - halfSize.Y < GameCore.mFixedDrawingHeight)
                {
                    bSpriteExtendsInView = true;
                }
            }
            if (ObjectModel != null)
            {
                ContainmentType eContainmentType = GameCore.mCamera.ViewFrustum.Contains(ObjectBoundingSphere);
                // A model counts as visible if its sphere lies inside or crosses the camera
                // frustum, or if its sprite overlaps the screen.
                if (eContainmentType == ContainmentType.Contains || eContainmentType == ContainmentType.Intersects || bSpriteExtendsInView)
                {
                    m_bIsInViewFrustum = true;
                }
                else
                {
                    m_bIsInViewFrustum = false;
                }
            }
            else if (mSpriteTexture != null)
            {
                m_bIsInViewFrustum = bSpriteExtendsInView;
            }
            else
            {
                // With no geometry, the object is treated as a point and is visible only strictly
                // inside the drawing area.
                if (m_oScreenLocation.X > 0.0f && m_oScreenLocation.X < GameCore.mFixedDrawingWidth &&
                    m_oScreenLocation.Y > 0.0f && m_oScreenLocation.Y < GameCore.mFixedDrawingHeight)
                {
                    m_bIsInViewFrustum = true;
                }
                else
                {
                    m_bIsInViewFrustum = false;
                }
            }

        }

        public void UpdateSpriteHalfTextureSize()
        {
            // The source rectangle takes priority, so a sprite sheet frame is sized and centered
            // on its own cell.
            if (m_oSpriteSourceRectangle.HasValue)
            {
                m_oSpriteHalfTextureSize = new Vector2(m_oSpriteSourceRectangle.Value.Width * 0.5f, m_oSpriteSourceRectangle.Value.Height * 0.5f);
            }
            else if (mSpriteTexture != null)
            {
                m_oSpriteHalfTextureSize = new Vector2(mSpriteTexture.Width * 0.5f, mSpriteTexture.Height * 0.5f);
            }
        }

        private void UpdateScreenLocation()
        {
            m_oScreenLocation = GameCore.mCamera.WorldToScreenLocation(mPosition, true, m_bSnapSpriteToPixelBorder);
        }

        public virtual Matrix GetTransform()
        {
            // With a model, the root bone transform is applied before the object transform (in
            // row-vector order, the left matrix applies first).
            if (mModel == null)
            {
                return mTransformMatrix;
            }
            else
            {
                return mModel.Root.Transform * mTransformMatrix;
            }
        }

        public void UpdateTransformMatrix()
        {
            // Each part matrix is rebuilt only when its input changed, and the product and world
            // box only when any of them did.
            bool bNeedsUpdate = false;

            if (mLastFinalPosition != FinalPosition)
            {
                mLastFinalPosition = FinalPosition;
                bNeedsUpdate = true;
                mTranslateMatrix = Matrix.CreateTranslation(FinalPosition);
            }
            if (mLastRotation != mRotation)
            {
                mLastRotation = mRotation;
                bNeedsUpdate = true;
                // Rotates about X, then Y, then Z, in XNA's row-vector order.
                mRotationMatrix =
                    Matrix.CreateRotationX(mRotation.X) *
                    Matrix.CreateRotationY(mRotation.Y) *
                    Matrix.CreateRotationZ(mRotation.Z);
            }
            if (mLastScale != mScale)
            {
                mLastScale = mScale;
                bNeedsUpdate = true;
                mScaleMatrix = Matrix.CreateScale(mScale);
            }
            if (bNeedsUpdate)
            {
                // Scale is uniform, so the rotate and scale order does not matter; translation
                // comes last so that the offset is not scaled.
                mTransformMatrix = mRotationMatrix * mScaleMatrix * mTranslateMatrix;
                // Keeps the world box in step with the matrix it is built from.
                UpdateAxisAlignedBoundingBox();
            }
        }

        public virtual void Draw()
        {
            // Culling comes before the matrix update, so an object that is off screen or dead gets
            // no refreshed transform or world box here.
            if (!IsInViewFrustum) { return; }
            if (!bIsAlive) { return; }
            UpdateTransformMatrix();
            if (mModel != null)
            {
                for (int j = 0; j < ObjectModel.Meshes.Count; j++)
                {
                    ModelMesh mesh = ObjectModel.Meshes[j];
                    for (int i = 0; i < mesh.MeshParts.Count; i++)
                    {
                        ModelMeshPart meshPart = mesh.MeshParts[i];
                        mVerticiesRendered += meshPart.NumVertices;
                    }
                    // A mesh with exactly one BasicEffect is set through typed properties; any
                    // other mesh has each effect's World, View and Projection parameters set by
                    // name.
                    if (mesh.Effects.Count == 1 && (mesh.Effects[0].GetType() == typeof(BasicEffect)))
                    {
                        BasicEffect effect = (BasicEffect)mesh.Effects[0];
                        effect.Alpha = mAlpha;
                        Vector3 oldDiffuseColor = effect.DiffuseColor;
                        if (mColor.HasValue)
                        {
                            effect.DiffuseColor = mColor.Value;
                        }
                        // The bone transform places the mesh within the model, and
                        // mTransformMatrix then places the model in the world.
                        effect.World = mesh.ParentBone.Transform * mTransformMatrix;
                        effect.Projection = GameCore.mCamera.Projection;
                        effect.View = GameCore.mCamera.View;
                        mesh.Draw();
                        // Restored so the color override lasts for this draw only.
                        effect.DiffuseColor = oldDiffuseColor;
                    }
                    else
                    {
                        for (int k = 0; k < mesh.Effects.Count; k++)
                        {
                            Effect effect = mesh.Effects[k];
                            Matrix modifiedBoneTransform = mesh.ParentBone.Transform * mTransformMatrix;
                            Matrix projection = GameCore.mCamera.Projection;
                            Matrix view = GameCore.mCamera.View;
                            effect.Parameters["World"].SetValue(modifiedBoneTransform);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);
                        }
                        mesh.Draw();
                    }
                }
            }
            if (mSpriteTexture != null)
            {
                // Reading ScreenLocation recomputes it from mPosition.
                Vector2 spriteLocation = ScreenLocation;
                if (m_bSnapSpriteToPixelBorder)
                {
                    spriteLocation.X = (float)Math.Round(spriteLocation.X);
                    spriteLocation.Y = (float)Math.Round(spriteLocation.Y);
                }
                // The half-size origin centers the sprite and rotates it about its center, using
                // mRotation.Y as the angle; an alpha of 0.5 gives tint (255,255,255,127).
                GameCore.mSpriteBatch.Draw(mSpriteTexture, spriteLocation, m_oSpriteSourceRectangle,
                    mColor.HasValue ? new Color(new Vector4(mColor.Value, mAlpha)) : new Color(255, 255, 255, (byte)(255.0f * mAlpha)), mRotation.Y, m_oSpriteHalfTextureSize, mScale, m_eSpriteEffects, 0.0f);
            }

        }

        public virtual void Update(GameTime gameTime) 
        {
            // Velocity is updated before position, so position moves with this frame's new
            // velocity; e.g. acceleration 10 over 0.1 s from rest gives velocity 1 and a move of
            // 0.1.
            float numSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            mRotation += mRotationalVelocity * numSeconds;
            mVelocity += mAcceleration * numSeconds;
            mPosition += mVelocity * numSeconds;
        }

        public void UpdateBoundingSphere()
        {
            if (mModel != null)
            {
                mBoundingSphere.Center.X = 0;
                mBoundingSphere.Center.Y = 0;
                mBoundingSphere.Center.Z = 0;
                mBoundingSphere.Radius = 0.0f;

                for (int i = 0; i < mModel.Meshes.Count; i++)
                {
                    ModelMesh mesh = mModel.Meshes[i];
                    // A zero radius means no sphere yet, so the next mesh sphere replaces it
                    // instead of being merged with a point at the origin.
                    if (mBoundingSphere.Radius == 0.0f)
                    {
                        mBoundingSphere = mesh.BoundingSphere;
                    }
                    else
                    {
                        mBoundingSphere = BoundingSphere.CreateMerged(mBoundingSphere, mesh.BoundingSphere);
                    }
                }
                // ObjectBoundingSphere later replaces this center with FinalPosition, so only the
                // radius lasts.
                mBoundingSphere.Center += FinalPosition;
                // A sphere has one radius, so the root scale is averaged; e.g. root (1,2,3),
                // mScale 2 and percentage 0.5 turn radius 10 into 10*2*2*0.5 = 20.
                mBoundingSphere.Radius *= (mRootScale.X + mRootScale.Y + mRootScale.Z) / 3.0f;
                mBoundingSphere.Radius *= mScale;
                mBoundingSphere.Radius *= mBoundingRadiusPercentage;
            }
            else if(mSpriteTexture != null)
            {
                BoundingBox OAABB = ObjectAlignedBoundingBox;
                mBoundingSphere.Center.X = FinalPosition.X;
                mBoundingSphere.Center.Y = FinalPosition.Y;
                mBoundingSphere.Center.Z = FinalPosition.Z;
                // Half the longer box side, which already includes scale and percentage; e.g. a
                // 64x32 box gives 32, then percentage is applied again.
                mBoundingSphere.Radius = Math.Max((OAABB.Max.X - OAABB.Min.X), (OAABB.Max.Y - OAABB.Min.Y)) * 0.5f;
                mBoundingSphere.Radius *= mBoundingRadiusPercentage;
            }
            else
            {
                mBoundingSphere.Center.X = 0;
                mBoundingSphere.Center.Y = 0;
                mBoundingSphere.Center.Z = 0;
                // With no geometry, a fallback radius of 5 is scaled like the other cases.
                mBoundingSphere.Radius = 5.0f;

                mBoundingSphere.Center.X = FinalPosition.X;
                mBoundingSphere.Center.Y = FinalPosition.Y;
                mBoundingSphere.Center.Z = FinalPosition.Z;
                mBoundingSphere.Radius *= mScale;
                mBoundingSphere.Radius *= mBoundingRadiusPercentage;
            }
        }

        public void UpdateAxisAlignedBoundingBox()
        {
            // Only models produce corners, so an object without a model keeps its previous box.
            if (m_aoOABBCorners == null) { return; }
            Vector3 minVector = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 maxVector = new Vector3(float.MinValue, float.MinValue, float.MinValue);

            for (int i = 0; i < m_aoOABBCorners.Length; i++)
            {
                // Transforms all eight corners and boxes them again, so the result stays
                // axis-aligned in world space after rotation.
                Vector3 transformedCorner = Vector3.Transform(m_aoOABBCorners[i], mTransformMatrix);

                if (transformedCorner.X < minVector.X) { minVector.X = transformedCorner.X; }
                if (transformedCorner.Y < minVector.Y) { minVector.Y = transformedCorner.Y; }
                if (transformedCorner.Z < minVector.Z) { minVector.Z = transformedCorner.Z; }

                if (transformedCorner.X > maxVector.X) { maxVector.X = transformedCorner.X; }
                if (transformedCorner.Y > maxVector.Y) { maxVector.Y = transformedCorner.Y; }
                if (transformedCorner.Z > maxVector.Z) { maxVector.Z = transformedCorner.Z; }
            }
            m_oAxisAlignedBoundingBox = new BoundingBox(minVector, maxVector);
        }
        public virtual void SetupLighting()
        {
                // Every BasicEffect on every mesh gets the same setup; any other effect type is
                // left unchanged.
                foreach (ModelMesh mesh in mModel.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        if (effect.GetType() == typeof(BasicEffect))
                        {
                            BasicEffect beffect = (BasicEffect)effect;

                            // Runs first, because it would otherwise overwrite the ambient and
                            // light values set after it.
                            beffect.EnableDefaultLighting();
                            beffect.PreferPerPixelLighting = false;
                            beffect.AmbientLightColor = new Vector3(0.2f, 0.2f, 0.2f);

                            Vector3 lightDirection = new Vector3(0, -0.5f, -1.0f);
                            // Normalized so the light direction is a unit vector.
                            lightDirection.Normalize();

                            // These three fields end up holding the lights of the last BasicEffect
                            // visited.
                            mDirectionalLight1 = beffect.DirectionalLight0;
                            beffect.DirectionalLight0.Direction = lightDirection;
                            beffect.DirectionalLight0.DiffuseColor = new Vector3(0.7f, 0.7f, 0.7f);
                            beffect.DirectionalLight0.SpecularColor = new Vector3(0.9f, 0.9f, 0.9f);
                            beffect.DirectionalLight0.Enabled = true;

                            Vector3 lightDirection2 = new Vector3(0.5f, -0.5f, -1.0f);
                            lightDirection2.Normalize();

                            mDirectionalLight2 = beffect.DirectionalLight1;
                            beffect.DirectionalLight1.Direction = lightDirection2;
                            beffect.DirectionalLight1.DiffuseColor = new Vector3(0.5f, 0.5f, 0.5f);
                            beffect.DirectionalLight1.SpecularColor = new Vector3(0.1f, 0.1f, 0.1f);
                            beffect.DirectionalLight1.Enabled = true;

                            mDirectionalLight3 = beffect.DirectionalLight2;
                            beffect.DirectionalLight2.Enabled = false;
                        }
                    }
                }
        }
    }
}
