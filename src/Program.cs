namespace LazerValkyriez
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game once Run returns, or once Run throws.
            using (var game = new MainGame())
                game.Run();
        }
    }
}
