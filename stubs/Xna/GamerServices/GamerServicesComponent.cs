// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework.GamerServices.GamerServicesComponent), written from the game's callers.

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>Starts gamer services in XNA; here there is nothing to start.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
