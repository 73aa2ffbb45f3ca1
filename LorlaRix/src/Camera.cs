using System;
using Microsoft.Xna.Framework;

namespace LorlaRix
{
    /// <summary>
    /// Game component holding a view from Position and Rotation and a projection. Matrices and the
    /// frustum are rebuilt when read after a change, and again in Update. Screen locations are
    /// pixels of GameCore's fixed drawing area, with y growing downward.
    /// </summary>
    public class Camera : GameComponent
    {
        #region Attributes

        protected Vector3 mPosition = Vector3.Zero;
        /// <summary>
        /// Euler angles in radians: X pitches the view up, Y turns it about the world up axis with
        /// 0 looking along +X (so -Pi/2 looks along -Z), and Z rolls it about the view direction.
        /// </summary>
        protected Vector3 mRotation = Vector3.Zero;
        protected float mNearClip = 1.0f;
        protected float mFarClip = 1000.0f;
        protected float mAspectRatio;
        protected Matrix mView = Matrix.Identity;
        protected Matrix mProjection = Matrix.Identity;
        protected BoundingFrustum mViewFrustum;
        protected bool bViewUpdateNeeded = true;
        protected bool bProjectionUpdateNeeded = true;
        protected bool bViewFrustumUpdateNeeded = true;

        #endregion

        #region Properties

        public Vector3 Position
        {
            get { return mPosition; }
            set { mPosition = value; bViewUpdateNeeded = true; }
        }

        public Vector3 Rotation
        {
            get { return mRotation; }
            set { mRotation = value; bViewUpdateNeeded = true; }
        }

        public float NearClip
        {
            get { return mNearClip; }
            set { mNearClip = value; bProjectionUpdateNeeded = true; }
        }

        public float FarClip
        {
            get { return mFarClip; }
            set { mFarClip = value; bProjectionUpdateNeeded = true; }
        }

        public Matrix View
        {
            get { UpdateMatrices(); return mView; }
        }

        public Matrix Projection
        {
            get { UpdateMatrices(); return mProjection; }
        }

        public BoundingFrustum ViewFrustum
        {
            get { UpdateMatrices(); return mViewFrustum; }
        }

        #endregion

        #region Construction

        public Camera(Game game)
            : this(game, GameCore.mFixedDrawingWidth, GameCore.mFixedDrawingHeight)
        {
        }

        public Camera(Game game, float viewPortWidth, float viewPortHeight)
            : base(game)
        {
            mAspectRatio = viewPortWidth / viewPortHeight;
        }

        #endregion

        #region Matrices

        /// <summary>
        /// The base camera uses a perspective projection with a quarter-turn field of view.
        /// </summary>
        public virtual void UpdateProjection()
        {
            mProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, mAspectRatio, mNearClip, mFarClip);
            bViewFrustumUpdateNeeded = true;
        }

        protected virtual void UpdateView()
        {
            float cosPitch = (float)Math.Cos(mRotation.X);
            float sinPitch = (float)Math.Sin(mRotation.X);
            float cosYaw = (float)Math.Cos(mRotation.Y);
            float sinYaw = (float)Math.Sin(mRotation.Y);
            Vector3 forward = new Vector3(cosPitch * cosYaw, sinPitch, cosPitch * sinYaw);
            Vector3 up = new Vector3(-sinPitch * cosYaw, cosPitch, -sinPitch * sinYaw);
            if (mRotation.Z != 0.0f)
                up = Vector3.TransformNormal(up, Matrix.CreateFromAxisAngle(forward, mRotation.Z));

            mView = Matrix.CreateLookAt(mPosition, mPosition + forward, up);
            bViewFrustumUpdateNeeded = true;
        }

        /// <summary>
        /// Rebuilds whatever changed since the last call: view, projection, then the frustum.
        /// </summary>
        protected void UpdateMatrices()
        {
            if (bViewUpdateNeeded)
            {
                bViewUpdateNeeded = false;
                UpdateView();
            }
            if (bProjectionUpdateNeeded)
            {
                bProjectionUpdateNeeded = false;
                UpdateProjection();
            }
            if (bViewFrustumUpdateNeeded || mViewFrustum == null)
            {
                bViewFrustumUpdateNeeded = false;
                mViewFrustum = new BoundingFrustum(mView * mProjection);
            }
        }

        public override void Update(GameTime gameTime)
        {
            UpdateMatrices();
            base.Update(gameTime);
        }

        #endregion

        #region Screen Mapping

        public Vector2 WorldToScreenLocation(Vector3 worldLocation)
        {
            return WorldToScreenLocation(worldLocation, true, false);
        }

        /// <summary>
        /// Both values of the flag map onto the fixed drawing area.
        /// </summary>
        public Vector2 WorldToScreenLocation(Vector3 worldLocation, bool bFixedDrawingArea)
        {
            return WorldToScreenLocation(worldLocation, bFixedDrawingArea, false);
        }

        /// <summary>
        /// Projects a world point to pixels of the fixed drawing area; snapping rounds to whole
        /// pixels. For example the point the camera looks at lands on (640, 360) at 1280x720.
        /// </summary>
        public Vector2 WorldToScreenLocation(Vector3 worldLocation, bool bFixedDrawingArea, bool bSnapToPixel)
        {
            Vector4 clip = Vector4.Transform(worldLocation, View * Projection);
            if (clip.W != 0.0f)
            {
                clip.X /= clip.W;
                clip.Y /= clip.W;
            }

            Vector2 screen = new Vector2((clip.X + 1.0f) * 0.5f * GameCore.mFixedDrawingWidth,
                (1.0f - clip.Y) * 0.5f * GameCore.mFixedDrawingHeight);
            if (bSnapToPixel)
            {
                screen.X = (float)Math.Round(screen.X);
                screen.Y = (float)Math.Round(screen.Y);
            }
            return screen;
        }

        public Vector3 ScreenToWorldLocation(Vector2 screenLocation)
        {
            return ScreenToWorldLocation(screenLocation, true);
        }

        /// <summary>
        /// The inverse of WorldToScreenLocation: the world point under a pixel on the z = 0 plane
        /// the game plays on (on the near plane if the view runs along that plane). Both values of
        /// the flag map from the fixed drawing area.
        /// </summary>
        public Vector3 ScreenToWorldLocation(Vector2 screenLocation, bool bFixedDrawingArea)
        {
            Vector3 nearPoint = ScreenToWorldLocation(new Vector3(screenLocation, 0.0f));
            Vector3 farPoint = ScreenToWorldLocation(new Vector3(screenLocation, 1.0f));
            Vector3 direction = farPoint - nearPoint;
            if (direction.Z == 0.0f)
                return nearPoint;

            return nearPoint + direction * (-nearPoint.Z / direction.Z);
        }

        /// <summary>
        /// X and Y are pixels of the fixed drawing area and Z the depth between the near (0) and
        /// far (1) clip planes.
        /// </summary>
        public Vector3 ScreenToWorldLocation(Vector3 screenLocation)
        {
            Vector3 clip = new Vector3(screenLocation.X / GameCore.mFixedDrawingWidth * 2.0f - 1.0f,
                1.0f - screenLocation.Y / GameCore.mFixedDrawingHeight * 2.0f, screenLocation.Z);
            Vector4 world = Vector4.Transform(clip, Matrix.Invert(View * Projection));
            if (world.W != 0.0f)
                return new Vector3(world.X / world.W, world.Y / world.W, world.Z / world.W);

            return new Vector3(world.X, world.Y, world.Z);
        }

        #endregion
    }
}
