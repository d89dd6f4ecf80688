using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using HinxCor.Win32;
using Ionic.Zip;
using UnityEngine;
using Vision.Module;
using VisionManager.Assets.Image;

namespace Vision.Manager
{
    /// <summary>
    /// Saves the open project to its project file (.fsv). A file already in the string format is
    /// written in it again; any other is written as a zip, which ZipCompressedFSVReader reads.
    /// </summary>
    public static class ProjectSaver
    {
        /// <summary>
        /// The project file; empty while the project has none.
        /// </summary>
        public static string SaveLocation { get; private set; }

        public static void SetSaveLocation(string location)
        {
            SaveLocation = location;
        }

        /// <summary>
        /// Writes the scene into the current project and the project to its file, asking where
        /// when it has none. False, so the program does not quit, when no place is chosen or the
        /// file cannot be written.
        /// </summary>
        public static bool Save()
        {
            if (string.IsNullOrEmpty(SaveLocation))
            {
                string location = FileDialog.SaveFile("项目文件|*.fsv");
                if (string.IsNullOrEmpty(location))
                {
                    return false;
                }
                SaveLocation = location;
            }
            VisionProject project = ProjectManagerUtility.Current;
            Flush(project);
            try
            {
                if (File.Exists(SaveLocation) && !ZipFile.IsZipFile(SaveLocation))
                {
                    SaveString(project);
                }
                else
                {
                    SaveZip(project);
                }
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("保存失败: " + e);
                return false;
            }
        }

        /// <summary>
        /// The config entry, each image as CRC.png, and each bundle through the first zip
        /// handler that can give it.
        /// </summary>
        private static void SaveZip(VisionProject project)
        {
            using (var zip = new ZipFile(Encoding.UTF8))
            {
                zip.AddEntry("____config", VisionHelper.ToJson(project), Encoding.UTF8);
                foreach (ImageAsset image in Images(project))
                {
                    zip.AddEntry(image.CRC + ".png", image.Data);
                }
                var handlers = new List<IFsvBundleHandler> { new ifbh_LocalResourceFileHandler(), new ifbh_VisionAppBundleCacheHandler(), new ifbh_VisionAppBundleTmpHandler() };
                foreach (string bundle in Bundles(project))
                {
                    IFsvBundleHandler handler = handlers.Find(h => h.CouldHandle(bundle));
                    if (handler == null || !handler.Handle(zip, bundle))
                    {
                        Debug.LogWarning("bundle " + bundle + " not saved: nothing holds it");
                    }
                }
                zip.Save(SaveLocation);
            }
        }

        /// <summary>
        /// The project JSON alone, its images in Dependence and its bundles added to Models; a
        /// bundle Models holds already counts as saved.
        /// </summary>
        private static void SaveString(VisionProject project)
        {
            var images = new StringFile(null, false);
            foreach (ImageAsset image in Images(project))
            {
                images.AddPlain(image.CRC, Convert.ToBase64String(image.Data));
            }
            project.Dependence = images.ToString();
            var models = new StringFile(project.Models, true);
            var handlers = new List<IFsvStringFileHandler> { new ifsf_LocalResourceFileHandler(), new ifsf_VisionAppBundleCacheHandler(), new ifsf_VisionAppBundleTmpHandler() };
            foreach (string bundle in Bundles(project))
            {
                IFsvStringFileHandler handler = handlers.Find(h => h.CouldHandle(bundle));
                if (!models.Contains(bundle) && (handler == null || !handler.Handle(models, bundle)))
                {
                    Debug.LogWarning("bundle " + bundle + " not saved: nothing holds it");
                }
            }
            project.Models = models.ToString();
            File.WriteAllText(SaveLocation, VisionHelper.ToJson(project));
        }

        /// <summary>
        /// Each canvas of the scene in page order, with the images, texts and shapes under it,
        /// becomes a group of the project; the camera looks at each page from in front of it.
        /// </summary>
        private static void Flush(VisionProject project)
        {
            VisionApp.Editor.SetCanvasDatasDirty();
            var groups = new List<VisionGroup>();
            foreach (MonoVisionCanvas canvas in VisionApp.Editor.Data.CanvasDataActives)
            {
                var group = new VisionGroup { Canvas = canvas.GetCanvasItem(), ObservationPoint = canvas.GetObservationPoint() };
                foreach (MonoVisionItem item in canvas.GetComponentsInChildren<MonoVisionItem>())
                {
                    item.Flush();
                    if (item is MonoVisionImage)
                        group.Images.Add(((MonoVisionImage)item).Image);
                    else if (item is MonoVisionText)
                        group.Texts.Add(((MonoVisionText)item).Text);
                    else if (item is MonoVisionSVG)
                        group.Shapes.Add(((MonoVisionSVG)item).Shape);
                }
                groups.Add(group);
            }
            project.Data = groups.ToArray();
        }

        private static List<ImageAsset> Images(VisionProject project)
        {
            var images = new List<ImageAsset>();
            foreach (VisionGroup group in project.Data)
            {
                foreach (VisionImage item in group.Images)
                {
                    ImageAsset image = VisionApp.assets.GetImage(item.ImageCRC);
                    if (image != null && !images.Contains(image))
                        images.Add(image);
                }
            }
            return images;
        }

        /// <summary>
        /// The bundles the project's 3-D objects come from, each once.
        /// </summary>
        private static List<string> Bundles(VisionProject project)
        {
            var bundles = new List<string>();
            foreach (VisionPlayable playable in project.Playbles)
            {
                string name = playable.ObjectInfo.BundleName;
                if (!string.IsNullOrEmpty(name) && !bundles.Contains(name))
                    bundles.Add(name);
            }
            return bundles;
        }
    }
}
