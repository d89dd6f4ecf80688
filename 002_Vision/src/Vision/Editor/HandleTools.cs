using UnityEngine;

namespace Vision.Editor
{
    /// <summary>
    /// The state a drag tool keeps from mouse-down to mouse-up, while it records its change as one
    /// undo step.
    /// </summary>
    public class HandleTools
    {
        /// <summary>
        /// True between the mouse-down that opened the undo record and the mouse-up that closes it.
        /// </summary>
        public bool isRecording { get; set; }

        /// <summary>
        /// Where the pointer met the editing plane at mouse-down.
        /// </summary>
        public Vector3 downPoint { get; set; }

        /// <summary>
        /// The position the dragged object had at mouse-down.
        /// </summary>
        public Vector3 point { get; set; }

        public Vector3 OriginLocalEulerAngles { get; set; }
    }
}
