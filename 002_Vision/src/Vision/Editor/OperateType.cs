namespace Vision.Editor
{
    /// <summary>
    /// What a drag on the selection does.
    /// </summary>
    public enum OperateType
    {
        Null,
        Translate,
        Ratate,
        Resize,
    }
}
