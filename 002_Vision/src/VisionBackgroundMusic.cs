/*
 * Holds a file name, a loop flag and a volume.
 */
using UnityEngine;

public class VisionBackgroundMusic
{
    public string fileName { get; set; }
    public bool LoopPlay { get; set; }
    public float Volume { get; set; }
}
