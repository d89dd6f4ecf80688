namespace VisionEditor
{
    /// <summary>
    /// Finds the items of the 2-D editor under the pointer.
    /// </summary>
    public static class Vision2DEditorRaycaster
    {
    }
}
