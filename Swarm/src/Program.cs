using LorlaRix.Graphics;

namespace Swarm
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Disposing the game saves scores and settings.
            using (Swarm game = new Swarm())
            {
                game.Run();
            }
        }
    }
}
