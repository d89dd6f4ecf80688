using System.Collections.Generic;
using Vision.Module;

namespace Vision
{
    /// <summary>
    /// Turns the user's input into the editor's selection.
    /// </summary>
    public interface IVisionSelecter
    {
        bool IsMultipleSelected { get; }

        MonoVisionItem item { get; set; }

        List<MonoVisionItem> Items { get; set; }

        void Run();
    }
}
