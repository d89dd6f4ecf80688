using System.Collections.Generic;
using System.IO;
using Battlehub.Utils;
using UnityEngine;
using Vision.Manager;
using Vision.Module;
using VisionManager.Assets.Image;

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

        /// <summary>
        /// The image, dropped from the palette, becomes a new image where the pointer is.
        /// </summary>
        public void BuildNewImage(ImageAsset asset) => BuildImage(asset, false);

        /// <summary>
        /// Asks for an image file and makes it a new image, at the canvas's centre or at the
        /// pointer. A cancelled dialog makes nothing; a file that is not an image is logged.
        /// </summary>
        public void ImportAndBuildNewImage(bool atCentre)
        {
            string path = HinxCor.Win32.FileDialog.OpenFile("Images|*.png;*.jpg;*.jpeg");
            if (path == null)
            {
                return;
            }
            if (!ImageAsset.TryFromData(File.ReadAllBytes(path), out var asset))
            {
                Debug.LogError("Not an image: " + path);
                return;
            }
            BuildImage(asset, atCentre);
        }

        private void BuildImage(ImageAsset asset, bool atCentre)
        {
            VisionApp.assets.AddImage(asset);
            MonoVisionImage image = Object.Instantiate(VisionResourceUtility.Prefab_Image);
            var data = new VisionImage { ImageCRC = asset.CRC, SizeDelta = asset.GetDefaultSize() };
            Place(image, data, atCentre);
            image.SetVisionImage(data, false);
        }

        /// <summary>
        /// A new text in the preset's font and style where the pointer is.
        /// </summary>
        public void BuildNewText(VisionTextPreset preset)
        {
            preset = SerializeHelper.SerializeClone(preset);
            MonoVisionText text = Object.Instantiate(VisionResourceUtility.Prefab_Text);
            var data = new VisionText { Font = preset.Font, Style = preset.Style, PlainText = NewText, TagText = NewText, InputWidth = 1 };
            Place(text, data, false);
            text.SetVisionText(data);
        }

        private const string NewText = "输入文本";

        /// <summary>
        /// A new shape of the module's type, size and style where the pointer is.
        /// </summary>
        public void CreateSVG(SVGModule module)
        {
            MonoVisionSVG svg = Object.Instantiate(VisionResourceUtility.Prefab_Shape);
            var data = new VisionShape(module);
            Place(svg, data, false);
            svg.SetShape(data, false);
        }

        /// <summary>
        /// Puts a new item on the selected canvas, facing as it does, at its centre or where the
        /// pointer meets it, and records the creation for undo.
        /// </summary>
        private void Place(MonoVisionItem item, VisionItem data, bool atCentre)
        {
            Transform canvas = Data.CurrentSelectedCanvas.transform;
            data.GroupIndex = Data.CurrentSelectedCanvas.GetCanvasItem().GroupIndex;
            item.transform.SetParent(canvas);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localPosition = Vector3.zero;
            if (!atCentre)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                new Plane(canvas.forward, canvas.position).Raycast(ray, out float enter);
                item.transform.position = ray.GetPoint(enter);
            }
            UndoSystem.RegisterCreatedObjects(new TimeLineObject[] { item });
        }

        /// <summary>
        /// Takes the skybox off the scene and the project, recorded for undo.
        /// </summary>
        public void ClearSkybox()
        {
            Skybox sky = Object.FindObjectOfType<Skybox>();
            var materialProperty = Strong.PropertyInfo((Skybox s) => s.material, "skybox_material");
            VisionApp.History.BeginRecord();
            VisionApp.History.BeginRecordValue(sky, materialProperty);
            sky.material = null;
            VisionApp.History.EndRecordValue(sky, materialProperty);
            VisionApp.History.EndRecord();
            ProjectManagerUtility.Current.SkyBox = null;
        }

        /// <summary>
        /// The skybox of the unpacked project file, if it has one, goes onto the scene's Skybox.
        /// </summary>
        public void TryLoadSkyboxFromTemp()
        {
            string file = Path.Combine(Vision.Manager.TempFileSys.VisionProjectTemp.Folder, "____skybox");
            Skybox sky = Object.FindObjectOfType<Skybox>();
            if (!File.Exists(file) || !sky)
            {
                return;
            }
            AssetBundle bundle = AssetBundle.LoadFromFile(file);
            Material[] materials = bundle != null ? bundle.LoadAllAssets<Material>() : new Material[0];
            if (materials.Length > 0)
            {
                sky.material = materials[0];
            }
        }

        /// <summary>
        /// Puts the scene's sunlight where the project saved it, with its colour and intensity.
        /// </summary>
        public void SetSunlight(VisionLight sunlight)
        {
            MonoVisionLight sun = Object.FindObjectOfType<MonoVisionLight>();
            if (!sun)
            {
                return;
            }
            if (sunlight.location != null)
            {
                VisionHelper.FromData(sun.transform, sunlight.location);
            }
            if (sunlight.light != null)
            {
                Light light = sun.GetComponent<Light>();
                light.color = sunlight.light.Color;
                light.intensity = sunlight.light.Intensity;
            }
        }
    }
}
