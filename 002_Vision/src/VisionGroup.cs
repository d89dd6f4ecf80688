/*
 * Holds the saved data of one page: its canvas, the observation point the camera flies to, and
 * three lists of elements. The constructor sets only the three lists to empty lists, so a new page
 * has no elements rather than null lists. Canvas and ObservationPoint stay null until they are
 * set.
 */
using System.Collections.Generic;

namespace Vision.Module
{
    /// <summary>
    /// 一个画布(一页): 画布本身, 它上面的元素, 以及播放时摄像机飞到的观察点
    /// </summary>
    public class VisionGroup
    {
        public VisionCanvas Canvas { get; set; }
        public VirtualTransform ObservationPoint { get; set; }
        public List<VisionImage> Images { get; set; }
        public List<VisionText> Texts { get; set; }
        public List<VisionShape> Shapes { get; set; }

        public VisionGroup()
        {
            Images = new List<VisionImage>();
            Texts = new List<VisionText>();
            Shapes = new List<VisionShape>();
        }
    }
}
