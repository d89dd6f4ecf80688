using System;

namespace Vision.Module
{
    /// <summary>
    /// Turns a saved project into scene objects.
    /// </summary>
    public interface IVisionBuilder
    {
        /// <summary>
        /// Restores the project over the next frames; onfinished gets true and "0" at the end, and
        /// logHandle the progress (0 to 1) with a message.
        /// </summary>
        void AsyncRestoreVisionProject(VisionProject project, Action<bool, string> onfinished, Action<float, string> logHandle);

        MonoVisionImage BuildImage();
    }
}
