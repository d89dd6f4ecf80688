using System;
using System.IO;
using Vision.Manager.TempFileSys;
using Vision.Module;

namespace Vision.Manager
{
    /// <summary>
    /// The open project, and the helpers that make, open and save project files.
    /// </summary>
    public static class ProjectManagerUtility
    {
        /// <summary>
        /// The open project; the fsv readers set it when they read a file.
        /// </summary>
        public static VisionProject Current { get; set; }

        public static ProjectMaster Master { get; } = new ProjectMaster();

        public static StringParse stringParse { get; } = new StringParse();

        /// <summary>
        /// Installs the project; with a location, the project is saved there from now on.
        /// </summary>
        public static void SetProject(VisionProject project, string location = null)
        {
            Current = project;
            if (location != null)
            {
                ProjectSaver.SetSaveLocation(location);
            }
        }

        /// <summary>
        /// Makes the temp folder that project files are unpacked into, and reports (finished,
        /// error, log) through cb.
        /// </summary>
        public static void INIT(Action<bool, bool, string> cb)
        {
            try
            {
                Directory.CreateDirectory(VisionProjectTemp.Folder);
                cb(true, false, "project temp folder " + Path.GetFullPath(VisionProjectTemp.Folder));
            }
            catch (Exception e)
            {
                cb(true, true, e.Message);
            }
        }
    }
}
