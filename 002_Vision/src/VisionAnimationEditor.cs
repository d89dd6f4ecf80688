using System.Collections.Generic;
using UnityEngine;
using Vision.Module;

/// <summary>
/// The animation editor: the animated objects (playables) of the scene it works on.
/// </summary>
public class VisionAnimationEditor
{
    public List<MonoVisionPlayable> Animates { get; } = new List<MonoVisionPlayable>();

    /// <summary>
    /// Takes up the playables that a restored project put into the scene.
    /// </summary>
    public void RestoreAnimates()
    {
        Animates.Clear();
        Animates.AddRange(Object.FindObjectsOfType<MonoVisionPlayable>());
    }
}
