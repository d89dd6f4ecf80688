using System;

namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// The callbacks through which a long operation on a worker thread reports.
    /// </summary>
    public class VisionAsyncLogHandler
    {
        public Action<string> Log { get; set; }
        public Action<string> Error { get; set; }
        /// <summary>
        /// (completed, message) when the operation ends.
        /// </summary>
        public Action<bool, string> Finished { get; set; }
        public Action OnAbort { get; set; }
        /// <summary>
        /// The part done, from 0 to 1.
        /// </summary>
        public Action<float> Progress { get; set; }
        public Action<string> Warning { get; set; }
    }
}
