/*
 * Holds playback display options, with their defaults set in the constructor.
 */
using UnityEngine;

public class VisionDisplaySetting
{
    public bool DisplayStartButton { get; set; }
    public bool DisplayPlayerButton { get; set; }
    public bool AutoPlay { get; set; }
    public bool LoopPlay { get; set; }
    public bool SingleClickPlayNextFrame { get; set; }
    public float StageTime { get; set; }
    public bool ShowProgressBar { get; set; }
    public Color ProgessColor { get; set; }
    public Color ProgressBackColor { get; set; }
    public bool ShowEndOnPlayFinished { get; set; }
    public bool StayEndWhileOnPlayFinished { get; set; }
    public bool GoFirstOnPlayFinished { get; set; }

    public VisionDisplaySetting()
    {
        DisplayPlayerButton = true;
        DisplayStartButton = true;
        AutoPlay = false;
        LoopPlay = true;
        SingleClickPlayNextFrame = false;
        // Colours are 0–255 channel values divided by 255. The progress colour defaults to (0,
        // 148, 250), its background to (164, 169, 175), and StageTime to 3.
        ProgessColor = new Color(0, 148f / 255, 250f / 255);
        ProgressBackColor = new Color(164f / 255, 169f / 255, 175f / 255);
        ShowProgressBar = true;
        StageTime = 3f;
        GoFirstOnPlayFinished = false;
        ShowEndOnPlayFinished = true;
        StayEndWhileOnPlayFinished = false;
    }
}
