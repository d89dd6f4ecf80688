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
        /// The undo history, under the name the builders use to register what they create.
        /// </summary>
        public VisionHistory UndoSystem => VisionApp.History;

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

        /// <summary>
        /// Asks for an image file and shows it on the image item in place of its picture; its
        /// size, colour and place stay. A cancelled dialog or a file that is not an image changes
        /// nothing.
        /// </summary>
        public void ImportAndBuildSetImage(MonoVisionImage target)
        {
            string path = HinxCor.Win32.FileDialog.OpenFile("Images|*.png;*.jpg;*.jpeg");
            if (path == null || !VisionManager.Assets.Image.ImageAsset.TryFromData(System.IO.File.ReadAllBytes(path), out var asset))
            {
                return;
            }
            VisionApp.assets.AddImage(asset);
            target.Image.ImageCRC = asset.CRC;
            target.SetVisionImage(target.Image, false);
        }
    }
}
