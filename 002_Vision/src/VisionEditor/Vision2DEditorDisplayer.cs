namespace VisionEditor
{
    /// <summary>
    /// The outline and handles shown around the selection.
    /// </summary>
    public static class Vision2DEditorDisplayer
    {
        /// <summary>
        /// Something is selected, so the outline is shown and the tools have something to work on.
        /// </summary>
        public static bool Drawable => VisionApp.Editor.Data.CurrentSelect;

        /// <summary>
        /// The pointer is over a selected item.
        /// </summary>
        public static bool MouseStay => Vision2DEditorRaycaster.ManualDetect().Exists(VisionApp.Editor.Data.SelectedItems.Contains);
    }
}
