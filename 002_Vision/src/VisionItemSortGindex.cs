/*
 * Orders items by GroupIndex first, then by HierarchyIndex within a group; for example, group 0
 * with index 5 comes before group 1 with index 0.
 */
using System.Collections.Generic;

namespace Vision.Module
{
    /// <summary>
    /// 按组序号排序, 同一组内按层级顺序
    /// </summary>
    public class VisionItemSortGindex : IComparer<VisionItem>
    {
        public int Compare(VisionItem x, VisionItem y)
        {
            int c = x.GroupIndex.CompareTo(y.GroupIndex);
            return c != 0 ? c : x.HierarchyIndex.CompareTo(y.HierarchyIndex);
        }
    }
}
