// Stand-in for XNA Framework 3.1, written from the game's callers: textures and render targets without pixels.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture : GraphicsResource
    {
        internal Texture(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }
    }

    /// <summary>Only a size: it has no pixels.</summary>
    public class Texture2D : Texture
    {
        private int mWidth;
        private int mHeight;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : base(graphicsDevice)
        {
            mWidth = width;
            mHeight = height;
        }

        public int Width
        {
            get { return mWidth; }
        }

        public int Height
        {
            get { return mHeight; }
        }
    }

    /// <summary>A Texture2D in 3.1; the resolve copies nothing.</summary>
    public class ResolveTexture2D : Texture2D
    {
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice, width, height)
        {
        }
    }

    /// <summary>
    /// Not a texture in 3.1: GetTexture hands back a Texture2D of the target's size, the same one
    /// each time.
    /// </summary>
    public class RenderTarget2D : GraphicsResource
    {
        private int mWidth;
        private int mHeight;
        private Texture2D mTexture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format,
            MultiSampleType multiSampleType, int multiSampleQuality, RenderTargetUsage usage)
            : base(graphicsDevice)
        {
            if (graphicsDevice == null)
                throw new ArgumentNullException("graphicsDevice");
            mWidth = width;
            mHeight = height;
        }

        public int Width
        {
            get { return mWidth; }
        }

        public int Height
        {
            get { return mHeight; }
        }

        public Texture2D GetTexture()
        {
            if (mTexture == null)
                mTexture = new Texture2D(GraphicsDevice, mWidth, mHeight);
            return mTexture;
        }
    }
}
