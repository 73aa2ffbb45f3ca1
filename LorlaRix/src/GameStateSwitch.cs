/*
 * Same identity scheme as GameState, for switches: a value is only the int hash of a name, and
 * every equality check compares that int, so colliding names match.
 */
namespace LorlaRix
{
    public struct GameStateSwitch
    {
        private int mHashCode;
        public int HashCode { get { return mHashCode; } }

        /// <summary>
        /// Built from the string "None", so it equals new GameStateSwitch("None") created in the
        /// same process.
        /// </summary>
        public static GameStateSwitch None = new GameStateSwitch("None");

        public GameStateSwitch(int hashCode)
        {
            mHashCode = hashCode;
        }

        public GameStateSwitch(string stringToHash)
        {
            mHashCode = stringToHash.GetHashCode();
        }

        public static bool operator ==(GameStateSwitch LHS, GameStateSwitch RHS) { return LHS.HashCode == RHS.HashCode; }
        public static bool operator !=(GameStateSwitch LHS, GameStateSwitch RHS) { return LHS.HashCode != RHS.HashCode; }
        public override bool Equals(object obj) { return obj is GameStateSwitch && ((GameStateSwitch)obj) == this; }
        public override int GetHashCode() { return HashCode; }
    }
}
