using UnityEngine;

/// <summary>
/// The sunlight of the scene; its saved data is read from the light as it stands.
/// </summary>
[RequireComponent(typeof(Light))]
public class MonoVisionLight : MonoBehaviour
{
    public VisionLight LightData => new VisionLight
    {
        location = VisionHelper.CreateData(transform),
        light = VisionHelper.CreateData(GetComponent<Light>()),
    };
}
