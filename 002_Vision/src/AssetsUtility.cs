namespace Vision.Manager
{
    /// <summary>
    /// The state of the program's assets at startup.
    /// </summary>
    public static class AssetsUtility
    {
        /// <summary>
        /// The folders are ready and the font system is up, so the home page may load.
        /// </summary>
        public static bool INITFINISHED => VisionManagerUtility.Ready && FontManager.InitFinished;
    }
}
