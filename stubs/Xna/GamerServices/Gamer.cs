// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GamerServices.Gamer), written from the game's callers.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>A gamer. Nobody is signed in: SignedInGamers is always empty.</summary>
    public abstract class Gamer
    {
        private static SignedInGamerCollection msSignedInGamers = new SignedInGamerCollection();

        private string mGamertag;

        public static SignedInGamerCollection SignedInGamers
        {
            get { return msSignedInGamers; }
        }

        public string Gamertag
        {
            get { return mGamertag; }
        }

        /// <summary>Completes during the call: the callback runs before this returns.</summary>
        public IAsyncResult BeginGetProfile(AsyncCallback callback, object asyncState)
        {
            return CompletedAsyncResult.Complete(new GamerProfile(), callback, asyncState);
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return CompletedAsyncResult.End<GamerProfile>(result);
        }
    }
}
