// Stand-in for XNA Framework 3.1, written from the game's callers: a graphics device that draws nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Base of the device's resources. Dispose only marks the resource; nothing is freed.
    /// </summary>
    public abstract class GraphicsResource : IDisposable
    {
        private GraphicsDevice mGraphicsDevice;

        internal GraphicsResource(GraphicsDevice graphicsDevice)
        {
            mGraphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return mGraphicsDevice; }
        }

        /// <summary>
        /// Empty in this stub, unlike XNA, where Dispose frees the resource and sets IsDisposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Keeps the states and targets callers set; every clear and draw call does nothing. Made by
    /// GraphicsDeviceManager.
    /// </summary>
    public class GraphicsDevice
    {
        private PresentationParameters mPresentationParameters;
        private GraphicsDeviceCreationParameters mCreationParameters = new GraphicsDeviceCreationParameters();
        private RenderState mRenderState = new RenderState();
        private SamplerStateCollection mSamplerStates = new SamplerStateCollection();
        private VertexStreamCollection mVertices = new VertexStreamCollection();
        private RenderTarget2D[] mRenderTargets = new RenderTarget2D[4];
        private DepthStencilBuffer mDepthStencilBuffer;
        private IndexBuffer mIndices;
        private VertexDeclaration mVertexDeclaration;

        internal GraphicsDevice(PresentationParameters presentationParameters)
        {
            Reset(presentationParameters);
        }

        /// <summary>
        /// Takes new parameters, as a device reset does: a new automatic depth buffer when asked for.
        /// </summary>
        internal void Reset(PresentationParameters presentationParameters)
        {
            mPresentationParameters = presentationParameters;
            mDepthStencilBuffer = presentationParameters.EnableAutoDepthStencil
                ? new DepthStencilBuffer(this, presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight,
                    presentationParameters.AutoDepthStencilFormat, presentationParameters.MultiSampleType, presentationParameters.MultiSampleQuality)
                : null;
        }

        #region Properties

        public PresentationParameters PresentationParameters
        {
            get { return mPresentationParameters; }
        }

        public GraphicsDeviceCreationParameters CreationParameters
        {
            get { return mCreationParameters; }
        }

        public RenderState RenderState
        {
            get { return mRenderState; }
        }

        public SamplerStateCollection SamplerStates
        {
            get { return mSamplerStates; }
        }

        public VertexStreamCollection Vertices
        {
            get { return mVertices; }
        }

        public DepthStencilBuffer DepthStencilBuffer
        {
            get { return mDepthStencilBuffer; }
            set { mDepthStencilBuffer = value; }
        }

        public IndexBuffer Indices
        {
            get { return mIndices; }
            set { mIndices = value; }
        }

        public VertexDeclaration VertexDeclaration
        {
            get { return mVertexDeclaration; }
            set { mVertexDeclaration = value; }
        }

        #endregion

        #region Drawing (does nothing)

        /// <summary>
        /// Neither Clear overload touches any buffer in this stub, whereas XNA fills the target
        /// with the colour.
        /// </summary>
        public void Clear(Color color)
        {
        }

        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
        }

        /// <summary>
        /// Binds the target (null gives the back buffer back).
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            mRenderTargets[renderTargetIndex] = renderTarget;
        }

        /// <summary>
        /// Only the null check is kept: XNA copies the back buffer into resolveTarget, but here its
        /// contents never change.
        /// </summary>
        public void ResolveBackBuffer(ResolveTexture2D resolveTarget)
        {
            if (resolveTarget == null)
                throw new ArgumentNullException("resolveTarget");
        }

        /// <summary>
        /// Both draw calls ignore their arguments in this stub, whereas XNA renders the primitives.
        /// </summary>
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
        }

        #endregion
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public bool IsFullScreen { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public DepthFormat AutoDepthStencilFormat { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
    }

    /// <summary>Only kept; callers only set these.</summary>
    public class RenderState
    {
        private bool bAlphaBlendEnable;
        private bool bDepthBufferEnable = true;
        private bool bDepthBufferWriteEnable = true;

        internal RenderState()
        {
        }

        public bool AlphaBlendEnable
        {
            get { return bAlphaBlendEnable; }
            set { bAlphaBlendEnable = value; }
        }

        public bool DepthBufferEnable
        {
            get { return bDepthBufferEnable; }
            set { bDepthBufferEnable = value; }
        }

        public bool DepthBufferWriteEnable
        {
            get { return bDepthBufferWriteEnable; }
            set { bDepthBufferWriteEnable = value; }
        }
    }

    public class SamplerState
    {
        internal SamplerState()
        {
            AddressU = TextureAddressMode.Wrap;
            AddressV = TextureAddressMode.Wrap;
            AddressW = TextureAddressMode.Wrap;
        }

        public TextureAddressMode AddressU { get; set; }
        public TextureAddressMode AddressV { get; set; }
        public TextureAddressMode AddressW { get; set; }
    }

    public class SamplerStateCollection
    {
        private SamplerState[] mSamplers = new SamplerState[16];

        internal SamplerStateCollection()
        {
        }

        public SamplerState this[int index]
        {
            get
            {
                if (mSamplers[index] == null)
                    mSamplers[index] = new SamplerState();
                return mSamplers[index];
            }
        }
    }

    public class VertexStream
    {

        internal VertexStream()
        {
        }

        /// <summary>
        /// Ignores all its arguments in this stub, whereas XNA binds the vertex buffer to the
        /// stream.
        /// </summary>
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
        }
    }

    public class VertexStreamCollection
    {
        private VertexStream[] mStreams = new VertexStream[16];

        internal VertexStreamCollection()
        {
        }

        public VertexStream this[int index]
        {
            get
            {
                if (mStreams[index] == null)
                    mStreams[index] = new VertexStream();
                return mStreams[index];
            }
        }
    }

    public class DepthStencilBuffer : IDisposable
    {

        /// <summary>
        /// Only the null check is kept: width, height, format and multisampling are ignored, while
        /// XNA allocates a buffer of that size and reports it through Width, Height and Format.
        /// </summary>
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
        {
            if (graphicsDevice == null)
                throw new ArgumentNullException("graphicsDevice");
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One adapter whose desktop mode is 1280x720, the game's drawing size: the game takes the
    /// back buffer size from it when it goes full screen, and its playing area from that.
    /// </summary>
    public class GraphicsAdapter
    {
        private static GraphicsAdapter ms_oDefaultAdapter = new GraphicsAdapter();
        /// <summary>
        /// Fixed at 1280x720 in this stub, whereas XNA reports the desktop's actual mode, so
        /// full-screen sizes here never follow the real screen.
        /// </summary>
        private DisplayMode mCurrentDisplayMode = new DisplayMode(1280, 720);

        private GraphicsAdapter()
        {
        }

        public static GraphicsAdapter DefaultAdapter
        {
            get { return ms_oDefaultAdapter; }
        }

        public DisplayMode CurrentDisplayMode
        {
            get { return mCurrentDisplayMode; }
        }
    }

    public class DisplayMode
    {
        private int mWidth;
        private int mHeight;

        internal DisplayMode(int width, int height)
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

    public class GraphicsDeviceCreationParameters
    {
        internal GraphicsDeviceCreationParameters()
        {
        }

        public GraphicsAdapter Adapter
        {
            get { return GraphicsAdapter.DefaultAdapter; }
        }
    }
}
