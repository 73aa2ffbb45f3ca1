// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GameServiceContainer), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>The game's services (none); also lets a ContentManager built on it find its game's device.</summary>
    public class GameServiceContainer : IServiceProvider
    {
        internal Game mGame;

        public object GetService(Type type)
        {
            return null;
        }
    }
}
