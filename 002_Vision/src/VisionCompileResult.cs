namespace Vision.Manager.Compile
{
    /// <summary>
    /// The outcome an export reports.
    /// </summary>
    public enum VisionCompileResult
    {
        错误,
    }
}
