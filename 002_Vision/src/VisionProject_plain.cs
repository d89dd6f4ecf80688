/*
 * Holds project data for saving. The default constructor fills the sub-objects with defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vision.Assets;
using Vision.Module;

/// <summary>
/// 仅用于保存的数据
/// </summary>
public class VisionProject_plain
{
    public VisionProjectInfo ProjectInfo { get; set; }
    public VisionAuthor Author { get; set; }
    public VisionVersionControl Version { get; set; }
    public VisionGroup[] Data { get; set; }
    public VisionTemplate Template { get; set; }
    public VisionDisplaySetting DisplaySetting { get; set; }
    public SkyboxInfo SkyBox { get; set; }
    public VisionLight Sunlight { get; set; }
    public List<VisionPlayable> Playbles { get; set; }
    public VisionModuleEditor EditorModule { get; set; }

    /// <summary>
    /// 为项目实例化必要的结构引用 创建的默认对象数据
    /// </summary>
    public VisionProject_plain()
    {
        // Only these six are created; Data, SkyBox, Sunlight and EditorModule stay null until they
        // are set.
        ProjectInfo = new VisionProjectInfo();
        Author = new VisionAuthor();
        Version = new VisionVersionControl();
        Template = new VisionTemplate();
        Playbles = new List<VisionPlayable>();
        DisplaySetting = new VisionDisplaySetting();
    }
    public VisionProject_plain(VisionProject p)
    {
       
    }
}
