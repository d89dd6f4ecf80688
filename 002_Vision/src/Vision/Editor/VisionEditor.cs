using System.Collections.Generic;
using UnityEngine;

namespace Vision.Editor
{
    /// <summary>
    /// The editor: its selection and scene state, and what it does to the project's canvases.
    /// </summary>
    public class VisionEditor
    {
        public VisionEditorData Data { get; } = new VisionEditorData();

        /// <summary>
        /// The canvas list is out of date once canvases were built or removed: it is read again
        /// from the scene.
        /// </summary>
        public void SetCanvasDatasDirty()
        {
            Data.CanvasDatas = new List<MonoVisionCanvas>(Object.FindObjectsOfType<MonoVisionCanvas>());
        }

        /// <summary>
        /// Saves the project as the program quits; true when it was saved and the quit may go on.
        /// </summary>
        public bool QuitSaveProject() => Vision.Manager.ProjectSaver.Save();
    }
}
