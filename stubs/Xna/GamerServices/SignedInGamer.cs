// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GamerServices.SignedInGamer), written from the game's callers.

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>A gamer signed in on a pad. The stand-in never makes one (nobody signs in).</summary>
    public sealed class SignedInGamer : Gamer
    {
        private PlayerIndex mPlayerIndex;
        private GamerPresence mPresence = new GamerPresence();
        private GamerPrivileges mPrivileges = new GamerPrivileges();

        public PlayerIndex PlayerIndex
        {
            get { return mPlayerIndex; }
        }

        public GamerPresence Presence
        {
            get { return mPresence; }
        }

        public GamerPrivileges Privileges
        {
            get { return mPrivileges; }
        }
    }
}
