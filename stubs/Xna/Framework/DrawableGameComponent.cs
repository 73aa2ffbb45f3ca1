// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.DrawableGameComponent), written from the game's callers.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A component that also draws. As in XNA, Initialize calls LoadContent (once), which the
    /// particle systems rely on: they are initialized by hand and never added to Game.Components.
    /// </summary>
    public class DrawableGameComponent : GameComponent, IDrawable
    {
        private bool mVisible = true;
        private int mDrawOrder;
        private bool mContentLoaded;

        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        public int DrawOrder
        {
            get { return mDrawOrder; }
            set { mDrawOrder = value; }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (!mContentLoaded)
            {
                mContentLoaded = true;
                LoadContent();
            }
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        protected virtual void LoadContent()
        {
        }
    }
}
