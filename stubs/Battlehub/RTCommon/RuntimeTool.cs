// Replaces the Battlehub Runtime Editor asset (Battlehub.RTCommon.RuntimeTool), written from its callers.
namespace Battlehub.RTCommon
{
    /// <summary>The editing tool in use; None lets no tool react (the camera roam mode sets it).</summary>
    public enum RuntimeTool
    {
        None = 0,
        Move = 1,
        Rotate = 2,
        Scale = 3,
    }
}
