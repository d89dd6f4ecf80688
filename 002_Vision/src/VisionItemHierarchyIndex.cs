/*
 * Orders items by ascending HierarchyIndex, so attaching them in sorted order puts the higher
 * indices on top.
 */
using System.Collections.Generic;

namespace Vision.Module
{
    /// <summary>
    /// 按层级顺序排序, 后面的元素最后挂到父物体下, 显示在上面
    /// </summary>
    public class VisionItemHierarchyIndex : IComparer<VisionItem>
    {
        public int Compare(VisionItem x, VisionItem y)
        {
            return x.HierarchyIndex.CompareTo(y.HierarchyIndex);
        }
    }
}
