using System;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// 不推荐被使用 请使用文件 或 json 替代
/// </summary>
[Obsolete("使用文件和Json替代",true)]
public class VisionBGM
{
    public string B64Data { get; set; }
    public bool LoopPlay { get; set; }
    public float Volume { get; set; }
    public string SourceName{ get; set; }
    /// <summary>
    /// 生成一个空的 Background Music obj
    /// </summary>
    public VisionBGM()
    {
        // Defaults are empty data and name, looping on, and full volume.
        B64Data = string.Empty;
        LoopPlay = true;
        Volume = 1;
        SourceName = string.Empty;
    }
}
