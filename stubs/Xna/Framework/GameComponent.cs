// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GameComponent), written from the game's callers.

namespace Microsoft.Xna.Framework
{
    /// <summary>Base of updateable components; enabled by default.</summary>
    public class GameComponent : IGameComponent, IUpdateable
    {
        private bool mEnabled = true;
        private int mUpdateOrder;

        public GameComponent(Game game)
        {
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public int UpdateOrder
        {
            get { return mUpdateOrder; }
            set { mUpdateOrder = value; }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }
}
