// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GamerServices.SignedInGamerCollection), written from the game's callers.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>The signed-in gamers; always empty in the stand-in.</summary>
    public sealed class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection()
            : base(new List<SignedInGamer>())
        {
        }
    }
}
