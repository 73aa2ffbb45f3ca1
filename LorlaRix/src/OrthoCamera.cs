using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#if DIRECTINPUT
using SlimDX;
using SlimDX.DirectInput;
#else
using Microsoft.Xna.Framework.Input;
#endif

namespace LorlaRix
{
    public class OrthoCamera : Camera
    {
        /// <summary>
        /// Offset from center.
        /// </summary>
        protected float mXOffset = 0f;
        public float ViewPortXOffset
        {
            get { return this.mXOffset; }
            set { bProjectionUpdateNeeded = true; this.mXOffset = value; }
        }

        /// <summary>
        /// Offset from center.
        /// </summary>
        protected float mYOffset = 0f;
        public float ViewPortYOffset
        {
            get { return this.mYOffset; }
            set { bProjectionUpdateNeeded = true; this.mYOffset = value; }
        }

        protected float mWidth = 2f;
        public float ViewPortWidth
        {
            get { return this.mWidth; }
            set { bProjectionUpdateNeeded = true; mWidth = value; }
        }

        protected float mHeight = 2f;
        public float ViewPortHeight
        {
            get { return this.mHeight; }
            set { bProjectionUpdateNeeded = true; mHeight = value; }
        }

        protected float mZoomFactor = 1f;
        public float ViewPortZoomFactor
        {
            get { return this.mZoomFactor; }
            set
            {
                if (mZoomFactor != value)
                {
                    mZoomFactor = value;
                    bProjectionUpdateNeeded = true;
                    if (mZoomFactor < 0.000005f)
                        mZoomFactor = 0.000005f;
                }
            }
        }

        public float MaxXExtent
        {
            get { return ViewPortWidth * ViewPortZoomFactor / 2f + mXOffset; }
        }

        public float MinXExtent
        {
            get { return -(ViewPortWidth * ViewPortZoomFactor / 2) + mXOffset; }
        }

        public float MaxYExtent
        {
            get { return ViewPortHeight * ViewPortZoomFactor / 2f + mYOffset; }
        }

        public float MinYExtent
        {
            get { return -(ViewPortHeight * ViewPortZoomFactor / 2) + mYOffset; }
        }

        /// <summary>
        /// Creates a new instance of the <code>OrthoCamera</code>
        /// </summary>
        public OrthoCamera(Game game)
            : base(game)
        {
            mWidth = (float)GameCore.mGraphics.PreferredBackBufferWidth / (float)GameCore.mGraphics.PreferredBackBufferHeight * mHeight;
            mProjection = Matrix.CreateOrthographic(mWidth * mZoomFactor, mHeight * mZoomFactor, NearClip, FarClip);
            bViewFrustumUpdateNeeded = true;
            Rotation = new Vector3(0f, MathHelper.ToRadians(-90f), 0f);
        }

        public OrthoCamera(Game game, float viewPortWidth, float viewPortHeight)
            : base(game, viewPortWidth, viewPortHeight)
        {
            mWidth = viewPortWidth;
            mHeight = viewPortHeight;
            mProjection = Matrix.CreateOrthographic(mWidth * mZoomFactor, mHeight * mZoomFactor, NearClip, FarClip);
            bViewFrustumUpdateNeeded = true;
            Rotation = new Vector3(0f, MathHelper.ToRadians(-90f), 0f);
        }

        public override void UpdateProjection()
        {
            mProjection = Matrix.CreateOrthographicOffCenter(-(ViewPortWidth * mZoomFactor / 2) + mXOffset,
                ViewPortWidth * mZoomFactor / 2f + mXOffset,
                -(ViewPortHeight * mZoomFactor / 2) + mYOffset,
                ViewPortHeight * mZoomFactor / 2f + mYOffset,
                NearClip, FarClip);
            bViewFrustumUpdateNeeded = true;
        }
    }
}
