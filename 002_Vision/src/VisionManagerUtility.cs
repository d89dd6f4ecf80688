using System;
using System.IO;

namespace Vision.Manager
{
    /// <summary>
    /// Makes the folders the program's managers keep their files in.
    /// </summary>
    public static class VisionManagerUtility
    {
        public static bool Ready { get; private set; }

        /// <summary>
        /// Reports each folder made, then (false, done); (true, message) when one cannot be made.
        /// </summary>
        public static void Init(Action<bool?, string> cb)
        {
            try
            {
                foreach (string folder in new[] { LocalResourceManager.Folder, VisionFontCollection.Folder, VisionAssetsManager.TextPresetFolder, VisionApp.BundleCacheFolder })
                {
                    Directory.CreateDirectory(folder);
                    cb(null, "folder " + Path.GetFullPath(folder));
                }
                Ready = true;
                cb(false, "managers ready");
            }
            catch (Exception e)
            {
                cb(true, e.Message);
            }
        }
    }
}
