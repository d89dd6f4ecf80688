/*
 * Saved data of a canvas; each new canvas gets a fresh uid with the canvas_ prefix.
 */
namespace Vision.Module
{
    /// <summary>
    /// 画布的保存数据; 锁定的画布不能移动
    /// </summary>
    public class VisionCanvas : VisionItem
    {
        public bool Locked { get; set; }

        public VisionCanvas()
        {
            GenerateUid("canvas_");
        }
    }
}
