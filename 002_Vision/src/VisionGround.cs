/*
 * Stores a ground material as a bundle name plus Base64 bundle data.
 */
using System;
using UnityEngine;

// 有关地面的设置模块 目前仅支持材质的更换
[Serializable]
public class VisionGround : IProjModule
{
    public string GroundMaterialBundleName { get; set; }
    public string GroundMaterialData { get; set; }
}
