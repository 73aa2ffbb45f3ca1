using Microsoft.Xna.Framework.Graphics;

namespace LorlaRix.GUI
{
    /// <summary>
    /// A holder put in a TrackBar's Tag; the track bar writes its Value into it on every update.
    /// </summary>
    public class FloatWrapper
    {
        public float Value;
    }

    /// <summary>
    /// A holder put in a ColorSelector's Tag; the selector writes its SelectedColor into it on
    /// every update.
    /// </summary>
    public class ColorWrapper
    {
        public Color Value;
    }
}
