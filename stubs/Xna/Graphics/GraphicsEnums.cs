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
        Immediate = 1
    }

    public enum SaveStateMode
    {
        None = 0,
        SaveState = 1
    }

    [Flags]
    public enum SpriteEffects
    {
        None = 0
    }

    [Flags]
    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2
    }

    public enum SurfaceFormat
    {
        Color = 1
    }

    public enum DepthFormat
    {
        Depth24 = 77
    }

    public enum MultiSampleType
    {
        None = 0
    }

    public enum RenderTargetUsage
    {
        PreserveContents = 1
    }

    public enum TextureAddressMode
    {
        Wrap = 1
    }

    public enum PrimitiveType
    {
        TriangleList = 4
    }
}
