namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// Takes in the unpacked project entries of one extension, Handler (without the dot).
    /// </summary>
    public interface ITempFileHandler
    {
        string Handler { get; }

        /// <summary>
        /// True when the entry was taken in.
        /// </summary>
        bool Handle(string name, TempItem tmp);
    }
}
