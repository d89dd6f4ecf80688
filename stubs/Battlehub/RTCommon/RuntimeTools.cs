// Replaces the Battlehub Runtime Editor asset (Battlehub.RTCommon tool holder), written from its callers.
namespace Battlehub.RTCommon
{
    /// <summary>Holds the editing tool in use; the editor's tools read it to know whether to react.</summary>
    public class RuntimeTools
    {
        public RuntimeTool Current { get; set; }
    }
}
