/*
 * Shows the skybox table from VisionApp.assets.SkyboxTable as a mouse-scrollable infinite list. It
 * registers itself as the static instance in Awake, refreshes the display every second frame, and
 * applies mouse scrolling in FixedUpdate. The hover area is a fixed strip of the screen.
 */
using HinxCor;
using HinxCor.Win32;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Obsolete("使用切页工具显示天空盒子，取消从FTP加载天空盒子")]
public class SkyboxInfoListManager : InfinityScrollDragableListBase<SkyboxData>
{
    [SerializeField] SkyboxInfoItem prefab;

    public static SkyboxInfoListManager instance { get; private set; }
    protected override float MouseSensitive => 35;

    protected override float VerticalScrollFixed => 120f;

    public override bool MouseOn
    {
        get
        {
            Vector2 mouse = UserInputUtility.MousePositionv2;

            // The hover region, in screen pixels, is the rightmost 260 px with y between 30 and
            // height-130. On a 1920x1080 screen that means x>1660 and 30<y<950.
            return mouse.x > Screen.width - 260 &&
                mouse.y > 30 && mouse.y < Screen.height - 130;
        }
    }

    public override InfinityScrollDragableItem<SkyboxData> CreateItemPreview()
    {
        return null;
    }

    public override SkyboxData[] GetData()
    {
        SkyboxData[] skyboxes = new SkyboxData[VisionApp.assets.SkyboxTable.Count];
        // Item order follows the order in which the table enumerates its values.
        VisionApp.assets.SkyboxTable.Values.CopyTo(skyboxes, 0);
        return skyboxes;
    }

    protected override void Awake()
    {
        instance = this;
        prefab.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Time.frameCount % 2 == 0)
        {
            Redisplay();
        }
    }
    void FixedUpdate()
    {
        MouseScroll(true);
    }
}

/// <summary>
/// Marked obsolete as an error, so any code that references this type fails to compile.
/// </summary>
[Obsolete("", true)]
public class SkyboxInfoListManagerOnline : MonoBehaviour
{
    [SerializeField]
    LimitedPanel Container;
    string categoryDes = "http://www.skyboxes.example/client/resource/vision-skybox/taxonomy";
    string pageDes = "http://www.skyboxes.example/client/resource/vision-skybox?catid=0&page=1&pagesize=20";
    Stack<GameObject> objectPool;

    void Start()
    {
        Redraw();
    }

    private void Redraw()
    {
        GetCurrentPageDescriptions();
    }

    private string GetCurrentPageDescriptions()
    {
        return string.Format(pageDes);
    }
}
