// Stand-in for XNA Framework 3.1 (IGameComponent, IUpdateable, IDrawable), written from the game's callers.

namespace Microsoft.Xna.Framework
{
    /// <summary>Anything Game.Components holds; initialized once by the game.</summary>
    public interface IGameComponent
    {
        void Initialize();
    }

    /// <summary>A component the game updates each frame while Enabled, in UpdateOrder.</summary>
    public interface IUpdateable
    {
        bool Enabled { get; }
        int UpdateOrder { get; }
        void Update(GameTime gameTime);
    }

    /// <summary>A component the game draws each frame while Visible, in DrawOrder.</summary>
    public interface IDrawable
    {
        bool Visible { get; }
        int DrawOrder { get; }
        void Draw(GameTime gameTime);
    }
}
