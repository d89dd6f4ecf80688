using System;
using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// 画布上一个元素的保存数据: uid, 层级顺序, 所属的组和位置
    /// </summary>
    public abstract class VisionItem
    {
        public string uid { get; set; }
        /// <summary>
        /// Sibling index under the canvas; higher values are restored later and draw on top.
        /// </summary>
        public int HierarchyIndex { get; set; }
        public int GroupIndex { get; set; }
        public VisionLocation location { get; set; }
        public virtual Vector3 Size { get; set; }

        protected VisionItem()
        {
            location = new VisionLocation();
        }

        /// <summary>
        /// 生成新的uid, 例如 text_ 加上一个guid
        /// </summary>
        public void GenerateUid(string prefix)
        {
            uid = prefix + Guid.NewGuid().ToString("N");
        }
    }
}
