using Vision.Module;

namespace Vision.Manager
{
    /// <summary>
    /// Makes new projects for the home page.
    /// </summary>
    public class ProjectMaster
    {
        /// <summary>
        /// Installs a project with no canvases and no file yet; the temp files of the project
        /// before are dropped.
        /// </summary>
        public void CreateNewEmptyProject()
        {
            VisionApp.ClearTmpFolder();
            ProjectManagerUtility.SetProject(new VisionProject { Data = new VisionGroup[0] }, string.Empty);
        }
    }
}
