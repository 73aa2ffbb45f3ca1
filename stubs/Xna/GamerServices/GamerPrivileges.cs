// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GamerServices.GamerPrivileges), written from the game's callers.

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>What a gamer may do; purchases are never allowed (there is no marketplace).</summary>
    public sealed class GamerPrivileges
    {
        internal GamerPrivileges()
        {
        }

        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }
}
