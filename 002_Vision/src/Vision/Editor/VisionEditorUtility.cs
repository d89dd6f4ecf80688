namespace Vision.Editor
{
    /// <summary>
    /// Runs the 2-D editor: the editor object with its data, the pointer's cast onto the editing
    /// plane, and the selecter and tools that work on them each frame.
    /// </summary>
    public static class VisionEditorUtility
    {
        private static VisionEditor editor;

        /// <summary>
        /// The editor, made on first use if the editor scene has not made it yet; VisionApp.Editor
        /// is this same object.
        /// </summary>
        public static VisionEditor Editor => editor ?? (editor = new VisionEditor());

        public static VisionEditorCaster Caster { get; } = new VisionEditorCaster();

        /// <summary>
        /// The transform tools; a new set comes with each editor.
        /// </summary>
        internal static EditorTools Tools { get; private set; } = new EditorTools();

        /// <summary>
        /// Called as the editor scene loads: a new editor with fresh data for the scene's roots.
        /// Leaving a selection puts the prefab palettes back until the next selection picks its
        /// panel.
        /// </summary>
        public static void Initialize()
        {
            editor = new VisionEditor();
            Tools = new EditorTools();
            VisionApp.Selecter.OnItemCancelSelect = item => PrefabAndPropertiesPanelController.instance.OnSelectItem(null);
        }

        /// <summary>
        /// One frame of editing: the tools act first, so a release ends their operation before the
        /// selecter, which waits while a tool operates, takes the click.
        /// </summary>
        public static void Run()
        {
            Tools.Run();
            VisionApp.Selecter.Run();
        }
    }
}
