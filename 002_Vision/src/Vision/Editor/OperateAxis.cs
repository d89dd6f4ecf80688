namespace Vision.Editor
{
    /// <summary>
    /// The handle of the selection box that a drag works on: the centre, an edge or a corner.
    /// </summary>
    public enum OperateAxis
    {
        Center,
        top,
        down,
        left,
        right,
        topLeft,
        topRight,
        downLeft,
        downRight,
    }
}
