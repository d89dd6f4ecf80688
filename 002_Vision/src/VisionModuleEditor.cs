/*
 * Holds a single view info value for the editor.
 */
using UnityEngine;

public class VisionModuleEditor
{
    public ViewInfo viewInfo { get; set; } 
}
