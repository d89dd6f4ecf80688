/*
 * Light colour and intensity as saved; VisionHelper.CreateData(Light) fills both values from a
 * Light.
 */
using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// 可保存的灯光参数
    /// </summary>
    public class VisionLightInfo
    {
        public Color Color { get; set; }
        public float Intensity { get; set; }
    }
}
