/*
 * Names a game state by the int hash of a string; ==, !=, Equals and GetHashCode all compare only
 * that int, so two names with colliding hashes count as one state.
 */
namespace LorlaRix
{
    public struct GameState
    {
        private int mHashCode;
        public int HashCode { get { return mHashCode; } }

        public static GameState None = new GameState("None");

        public GameState(int hashCode)
        {
            mHashCode = hashCode;
        }

        /// <summary>
        /// string.GetHashCode is not guaranteed stable across runs, so these values suit in-process
        /// comparison only.
        /// </summary>
        public GameState(string stringToHash)
        {
            mHashCode = stringToHash.GetHashCode();
        }

        public static bool operator ==(GameState LHS, GameState RHS) { return LHS.HashCode == RHS.HashCode; }
        public static bool operator !=(GameState LHS, GameState RHS) { return LHS.HashCode != RHS.HashCode; }
        public override bool Equals(object obj) { return obj is GameState && ((GameState)obj) == this; }
        public override int GetHashCode() { return HashCode; }
    }
}
