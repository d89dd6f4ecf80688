using System;
using UnityEngine;
/// <summary>
/// 关于整个场景的一些额外设置模块 包含地面的材质
/// </summary>
[Serializable]
public class VisionModule
{
    public VisionGround Ground { get; set; }
}
