namespace ApplicationLauncher
{
    /// <summary>
    /// The launcher program that the companion shuts down when its command channel fails.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Ends the companion's wait loop, so that the process exits.
        /// </summary>
        public static void Quit()
        {
            Help.Program.Alive = false;
        }
    }
}
