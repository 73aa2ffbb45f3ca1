// Stand-in for XNA Framework 3.1, written from the game's callers: the graphics enums they name.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>Named by ParticleSystem content files, so the member names must stay as they are.</summary>
    public enum SpriteBlendMode
    {
        None = 0,
        AlphaBlend = 1,
        Additive = 2
    }

    public enum SpriteSortMode
    {
        Deferred = 0,
        Immediate = 1,
        Texture = 2,
        BackToFront = 3,
        FrontToBack = 4
    }

    public enum SaveStateMode
    {
        None = 0,
        SaveState = 1
    }

    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 256
    }

    [Flags]
    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2,
        Stencil = 4
    }

    public enum SurfaceFormat
    {
        Unknown = -1,
        Color = 1
    }

    public enum DepthFormat
    {
        Unknown = -1,
        Depth16 = 80,
        Depth24 = 77,
        Depth24Stencil8 = 75,
        Depth32 = 71
    }

    public enum MultiSampleType
    {
        None = 0,
        NonMaskable = 1,
        TwoSamples = 2,
        FourSamples = 4
    }

    public enum RenderTargetUsage
    {
        DiscardContents = 0,
        PreserveContents = 1,
        PlatformContents = 2
    }

    public enum TextureAddressMode
    {
        Wrap = 1,
        Mirror = 2,
        Clamp = 3
    }

    public enum PrimitiveType
    {
        PointList = 1,
        LineList = 2,
        LineStrip = 3,
        TriangleList = 4,
        TriangleStrip = 5,
        TriangleFan = 6
    }
}
