// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GameServiceContainer), written from the game's callers.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    /// <summary>Game.Services; also lets a ContentManager built on it find its game's device.</summary>
    public class GameServiceContainer : IServiceProvider
    {
        internal Game mGame;
        private Dictionary<Type, object> mServices = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            mServices.Add(type, provider);
        }

        public void RemoveService(Type type)
        {
            mServices.Remove(type);
        }

        public object GetService(Type type)
        {
            object provider;
            mServices.TryGetValue(type, out provider);
            return provider;
        }
    }
}
