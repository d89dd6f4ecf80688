using System.Collections.Generic;

namespace Vision.Editor
{
    /// <summary>
    /// Orders canvases as the pages are shown, by display index.
    /// </summary>
    public class SortMonoVisionCanvasByDisplayIndex : IComparer<MonoVisionCanvas>
    {
        public int Compare(MonoVisionCanvas x, MonoVisionCanvas y)
        {
            return x.DisplayIndex.CompareTo(y.DisplayIndex);
        }
    }
}
