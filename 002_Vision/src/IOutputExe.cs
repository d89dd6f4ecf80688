namespace Vision.Manager.Compile
{
    /// <summary>
    /// Exports the presentation as a program of its own.
    /// </summary>
    public interface IOutputExe
    {
        void AsyncOutputExe(VisionCompileProcessEvent process);
        bool OutputExe(string exeName, out string error);
    }
}
