/*
 * Rebuilds a saved VisionProject into scene objects for the player. The coroutine path, started by
 * AsyncRestoreVisionProject, first requests the ground bundle and restores each playable under the
 * 3D root. It then builds, for each group, a canvas and its images, texts and shapes, spread over
 * frames. After that it marks canvas data dirty and reports progress and success.
 * RestoreVisionProject does the groups in one call, with images and texts only and a different
 * sort order. Build methods instantiate objects, and Restore methods build an object, parent it
 * and apply its data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using HinxCor.Unity;

using Vision.Manager;
using Vision.Module;

public class PlayerBuilder : IVisionBuilder
{
    /// <summary>
    /// This returns at once; logHandle and onfinished are called later from the coroutine, and
    /// neither is null-checked there.
    /// </summary>
    public void AsyncRestoreVisionProject(VisionProject project, Action<bool, string> onfinished, Action<float, string> logHandle)
    {
        CoroutineHelper.Run(this.AsyncRestoreProject(project, onfinished, logHandle));
    }
    private IEnumerator AsyncRestoreProject(VisionProject project, Action<bool, string> onfinished, Action<float, string> logHandle)
    {
        // The first frame end passes before anything is created.
        yield return new WaitForEndOfFrame();

        // 地面加载
        this.RestoreGround();
        // Playable恢复
        project.Playbles.ForEach(x => this.RestorePlayable(x));

        // 默认加载分支
        for (int i = 0; project.Data != null && i < project.Data.Length; i++)
        {
            // A null Data array skips this loop and still reports success. Each group costs a
            // frame end after its canvas plus one per item, so a group of 3 items spans about 4
            // frames.
            var visionGroupInfo = project.Data[i];
            var MonoCanvas = RestoreCanvas(visionGroupInfo.Canvas);
            yield return new WaitForEndOfFrame();
            // Yielding the nested enumerator makes Unity finish every item of this group before
            // the next canvas is built.
            yield return RestoreGroupData(visionGroupInfo, MonoCanvas);
        }
        VisionApp.Editor.SetCanvasDatasDirty();// 重绘制canvas

        // Only the success path exists here, so onfinished always receives true and "0".
        logHandle.Invoke(1, "完成实例化");
        onfinished.Invoke(true,"0");// 结束逻辑
    }




    /// <summary>
    /// Items from all three lists are created in the order given by VisionItemHierarchyIndex. Since
    /// SetParent appends each one as the canvas's last child, later items sit after earlier ones in
    /// the hierarchy.
    /// </summary>
    private IEnumerator RestoreGroupData(VisionGroup visionGroup, MonoVisionCanvas parent)
    {
        List<VisionItem> collections = new List<VisionItem>();
        collections.AddRange(visionGroup.Images);
        collections.AddRange(visionGroup.Texts);
        collections.AddRange(visionGroup.Shapes);
        collections.Sort(new VisionItemHierarchyIndex());
        for (int index = 0; index < collections.Count; index++)
        {
            var data = collections[index];
            // An item of none of the three types is only logged. A frame end still passes after
            // every item.
            if (data is VisionText)
                RestoreText(data as VisionText, parent);
            else if (data is VisionImage)
                RestoreImage(data as VisionImage, parent);
            else if (data is VisionShape)
            {
                RestoreShape(data as VisionShape, parent);
            }
            else
                Debug.Log("不知道如何操作:" + data);
            yield return new WaitForEndOfFrame();
        }
    }
    public MonoVisionPlayable BuildPlayable(VisionPlayable info)
    {
        // A null prefab makes this method log the playable's JSON and return null, with no object
        // created.
        var prefab = VisionHelper.GetObject(info.ObjectInfo);
        if (prefab == null)
        {
            // Clearing the thumbnail keeps the logged JSON short when the object cannot be loaded;
            // the project's data gets it back after.
            var thumbnail = info.ObjectInfo.Thumbnail;
            info.ObjectInfo.Thumbnail = string.Empty;
            Debug.LogError("Unable to load object." + VisionHelper.ToJson(info));
            info.ObjectInfo.Thumbnail = thumbnail;
            return null;
        }
        // The prefab clone is placed under D3Root, and a new MonoVisionPlayable is added to it
        // before the data is applied.
        var playable = GameObject.Instantiate(prefab, VisionApp.Editor.Data.D3Root).AddComponent<MonoVisionPlayable>();
        playable.SetData(info);
        return playable;

    }
    public MonoVisionCanvas BuildCanvas()
    {
        // Without the launcher, a bare unparented GameObject gets the canvas component instead of
        // the prefab.
        if (!ApplicationLauncherV2.HasRunLauncher)
        {
            return new GameObject().AddComponent<MonoVisionCanvas>();
        }
        return GameObject.Instantiate(VisionResourceUtility.Prefab_Canvas, VisionApp.Editor.Data.D2Root);
    }
    public MonoVisionImage BuildImage()
    {
        // Image, text and shape prefabs are instantiated without a parent; the matching Restore
        // method parents them.
        return GameObject.Instantiate(VisionResourceUtility.Prefab_Image);
    }
    public MonoVisionText BuildText()
    {
        return GameObject.Instantiate(VisionResourceUtility.Prefab_Text);
    }
    public MonoVisionSVG BuildShape()
    {
        return GameObject.Instantiate(VisionResourceUtility.Prefab_Shape);
    }

    public MonoVisionPlayable RestorePlayable(VisionPlayable info)
    {
        var playable = this.BuildPlayable(info);
        // When the object could not be loaded, LoadData is skipped and null is returned. The
        // coroutine path's ForEach discards the result either way.
        if (playable)
            playable.LoadData();
        return playable;
    }

    public MonoVisionCanvas RestoreCanvas(VisionCanvas canvas)
    {
        // The canvas data is applied before the transform is set from canvas.location.
        var mono = this.BuildCanvas();
        mono.SetVisionCanvas(canvas);
        VisionHelper.FromData(mono.transform, canvas.location);
        return mono;
    }
    public MonoVisionImage RestoreImage(VisionImage img, MonoVisionCanvas parent)
    {
        var mono = this.BuildImage();
        // Parenting happens before SetVisionImage, so the data is applied with the item already
        // under its canvas. The text and shape methods follow the same order.
        mono.transform.SetParent(parent.transform);
        mono.SetVisionImage(img, true);
        return mono;
    }

    public MonoVisionText RestoreText(VisionText txt, MonoVisionCanvas parent)
    {
        var mono = this.BuildText();
        mono.transform.SetParent(parent.transform);
        mono.SetVisionText(txt, true);
        return mono;
    }

    public MonoVisionSVG RestoreShape(VisionShape svg, MonoVisionCanvas parent)
    {
        var mono = this.BuildShape();
        mono.transform.SetParent(parent.transform);
        mono.SetShape(svg, true);
        return mono;
    }

    public void RestoreVisionProject(VisionProject project, Action<bool, string> onfinished)
    {
        // A null or empty Data array reports success at once without touching the scene.
        if (project.Data == null || project.Data.Length == 0)
        {
            onfinished?.Invoke(true, "0");
            return;
        }
        // Only images and texts are merged here, ordered by VisionItemSortGindex, and all are
        // created in the same frame.
        Action<VisionGroup, MonoVisionCanvas> DoAfterCanvasOperation = (visionGroup, parent) =>
        {
            var temp = new List<VisionItem>();
            temp.AddRange(visionGroup.Images);
            temp.AddRange(visionGroup.Texts);
            temp.Sort(new VisionItemSortGindex());
            for (int index = 0; index < temp.Count; index++)
            {
                var data = temp[index];
                if (data is VisionText)
                    RestoreText(data as VisionText, parent);
                else if (data is VisionImage)
                    RestoreImage(data as VisionImage, parent);
                else
                    Debug.Log("不知道如何操作:" + data);
            }
        };

        // This path restores no ground and no playables, and does not mark canvas data dirty.
        for (int i = 0; i < project.Data.Length; i++)
        {
            var visionGroupInfo = project.Data[i];
            var MonoCanvas = RestoreCanvas(visionGroupInfo.Canvas);
            DoAfterCanvasOperation(visionGroupInfo, MonoCanvas);
        }
        onfinished?.Invoke(true, "0");
    }

    public void RestoreGround(VisionGround ground)
    {
        // A null ground is ignored.
        if (ground == null)
            return;
        new VisionGroundHandler().Handle(ground);
    }

    public void RestoreGround()
    {
        // The load is pushed as a coroutine and not awaited, so the async restore continues
        // building groups while the bundle loads.
        CoroutineHelper.PushCoroutine(RestoreGroundAsync());
    }
    private IEnumerator RestoreGroundAsync()
    {
        // The relative path is resolved against the working directory. If no file exists there, no
        // ground is set and nothing is logged.
        if (File.Exists(".fsv~/____ground"))
        {
            var bundlereq = AssetBundle.LoadFromFileAsync(".fsv~/____ground");
            yield return bundlereq;
            VisionGroundHandler.SetGroundWithBundle(bundlereq.assetBundle);
        }
    }
}
