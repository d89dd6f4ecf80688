// Replaces the Battlehub Runtime Editor asset (Battlehub.RTCommon editor object), written from its callers.
namespace Battlehub.RTCommon
{
    /// <summary>The runtime editor object behind VisionRuntimeEditor.Editor: its tool holder.</summary>
    public class RuntimeEditor
    {
        public RuntimeTools Tools { get; } = new RuntimeTools();
    }
}
