namespace LorlaRix.Graphics
{
    /// <summary>
    /// Which particle class a ParticleSystem fills its pool with. The names are read from particle
    /// system XML.
    /// </summary>
    public enum ParticleSystemDepth
    {
        Depth2D
    }

    /// <summary>
    /// What particle positions mean: World positions are mapped to the screen through
    /// GameCore.mCamera.
    /// </summary>
    public enum ParticleSystemCoordinateSystem
    {
        World
    }
}
