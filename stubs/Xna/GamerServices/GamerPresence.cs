// Stand-in for XNA Framework 3.1 (GamerPresence, GamerPresenceMode), written from the game's callers.

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>The rich-presence string a gamer shows; kept, shown to nobody.</summary>
    public sealed class GamerPresence
    {
        private GamerPresenceMode mPresenceMode;
        private int mPresenceValue;

        internal GamerPresence()
        {
        }

        public GamerPresenceMode PresenceMode
        {
            get { return mPresenceMode; }
            set { mPresenceMode = value; }
        }

        public int PresenceValue
        {
            get { return mPresenceValue; }
            set { mPresenceValue = value; }
        }
    }

    /// <summary>The presence modes the game uses.</summary>
    public enum GamerPresenceMode
    {
        None = 0,
        AtMenu,
        BattlingBoss,
        GameOver,
        Paused,
        Stage,
        StartingGame,
        TutorialMode
    }
}
