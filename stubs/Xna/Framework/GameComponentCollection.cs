// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GameComponentCollection), written from the game's callers.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
    /// <summary>Game.Components; tells its game about each added component.</summary>
    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        internal Game mGame;

        public GameComponentCollection()
        {
        }

        protected override void InsertItem(int index, IGameComponent item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (Contains(item))
                throw new ArgumentException("The component is already in the collection.");

            base.InsertItem(index, item);

            // XNA also raises ComponentAdded and ComponentRemoved events on the collection. This
            // stub raises no event and tells only its game, and only of additions.
            if (mGame != null)
                mGame.ComponentAdded(item);
        }

        protected override void SetItem(int index, IGameComponent item)
        {
            throw new NotSupportedException("Components cannot be replaced in place.");
        }
    }
}
