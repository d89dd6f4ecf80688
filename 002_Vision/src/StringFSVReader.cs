/*
 * Loads a project stored as one JSON text file. Match checks a file by deserialising it.
 * ReadFsvFile reads the text on a worker task, stores the parsed VisionProject in
 * ProjectManagerUtility.Current and then unpacks it in order: images from Dependence, asset
 * bundles from Models, then the SkyBox, yielding frames between items. OnFinished follows the
 * unpacking; if the read faults, OnError is called and OnFinished is not.
 */
using LitJson;
using System.Threading.Tasks;
using VisionManager.Assets.Image;
using Vision.Module;
using Vision.Manager;
using Vision.Editor;
using UnityEngine;
using HinxCor.Unity;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 新格式压缩文件fsv
/// </summary>
public class StringFSVReader : IFsvReader
{
    public Action OnFinished { get; set; }
    public Action OnError { get; set; }
    public Action<string> OnLog { set; get; }

    private void _nod() { }
    /// <summary>
    /// Set when the project file cannot be read; the read then ends after OnError.
    /// </summary>
    private bool readFailed;

    /// <summary>
    /// Callbacks start as no-ops, so OnLog and OnError can be invoked without null checks.
    /// </summary>
    public StringFSVReader()
    {
        OnFinished = new Action(_nod);
        OnLog = log => { };
        OnError = new Action(_nod);
    }
    public void ReadFsvFile(string fileName)
    {
        CoroutineHelper.PushCoroutine(AsyncLoadAndDecompressConfigData(fileName));
    }
    IEnumerator AsyncLoadAndDecompressConfigData(string fileName)
    {
        yield return null;
        OnLog("开始提取相关项目资源");
        // GetJson has to complete first, because it sets ProjectManagerUtility.Current and
        // readFailed, which the next steps read.
        yield return GetJson(fileName);
        if (readFailed)
            yield break;
        yield return DeCompressStringFiles();
        OnFinished?.Invoke();
    }

    IEnumerator DeCompressStringFiles()
    {
        OnLog("提取图像信息中...");
        // Reads the project that GetJson has just assigned to ProjectManagerUtility.Current.
        VisionProject CurrentProject = ProjectManagerUtility.Current;

        StringFile sf;
        List<string> allNames;
        // Dependence holds StringFile-packed images. Names already registered through HasImageCode
        // are skipped, so loading again adds no duplicates.
        if (!string.IsNullOrEmpty(CurrentProject.Dependence))
        {
            sf = new StringFile(CurrentProject.Dependence, true);
            allNames = sf.FileNames;
            for (int i = 0; i < allNames.Count; i++)
            {
                if (!VisionApp.assets.HasImageCode(allNames[i]))
                {
                    string c = sf[allNames[i]];

                    var img = VisionManager.Assets.Image.ImageAsset.FromPattern(allNames[i], c, "项目");

                    VisionApp.assets.AddImage(img);
                    img.Get();
                    // 将图片资产加载到内存中
                }
                // One frame passes per name, even for skipped ones, so ten names take at least ten
                // frames.
                yield return new WaitForEndOfFrame();
            }
        }
        OnLog("提取模型信息中...");
        if (!string.IsNullOrEmpty(CurrentProject.Models))
        {
            sf = new StringFile(CurrentProject.Models, true);
            allNames = sf.FileNames;
            for (int i = 0; i < allNames.Count; i++)
            {
                // Models are decoded and loaded one at a time, each awaited before the next.
                yield return AsyncLoadAssetBundle(sf, allNames[i]);
                yield return new WaitForEndOfFrame();
            }
        }



        OnLog("提取天空信息中...");
        var sky = CurrentProject.SkyBox;
        if (sky != null)
        {
            // A skybox whose name is already in SkyboxTable keeps its existing entry.
            if (!VisionApp.assets.SkyboxTable.ContainsKey(sky.Name))
                VisionApp.assets.SkyboxTable.Add(sky.Name, SkyboxData.CreateFromMemory(sky.fileName, sky));
        }

        OnLog("提取完成");
        yield break;
    }

    IEnumerator AsyncLoadAssetBundle(StringFile sf, string v)
    {
        // Only the base64 decoding runs on the worker task. The AssetBundle call is made
        // afterwards, back in the coroutine.
        Task<byte[]> tsk = Task.Run(delegate
        {
            return Convert.FromBase64String(sf[v]);
        });
        while (!tsk.IsDone())
        {
            yield return new WaitForEndOfFrame();
        }

        AssetBundleCreateRequest abc = AssetBundle.LoadFromMemoryAsync(tsk.Result);
        yield return abc;
    }

    IEnumerator GetJson(string fileName)
    {
        OnLog("开始提取项目数据");

        // A read exception leaves the task Faulted, and the switch below handles that.
        Task<string> jsontsk = Task.Run<string>(delegate
        {
            return File.ReadAllText(fileName);
        });

        while (!jsontsk.IsDone())
        {
            yield return new WaitForEndOfFrame();
        }
        // A faulted read is reported through OnError and ends the read; other states go on.
        switch (jsontsk.State())
        {
            case TaskState.Null: break;
            case TaskState.Continue: break;
            case TaskState.Canceled: break;
            case TaskState.Completed: break;
            case TaskState.Faulted:
                readFailed = true;
                OnError();
                yield break;
        }
        OnLog("解析项目数据中...");

        OnLog("解析完成");
        // Deserialisation runs here on the coroutine, after both log messages are sent.
        ProjectManagerUtility.Current = JsonMapper.ToObject<VisionProject>(jsontsk.Result);
    }

    /// <summary>
    /// 检查指定文件是否为项目配置文件
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="onRevResult"></param>
    public void Match(string fileName, Action<bool> onRevResult)
    {
        CoroutineHelper.PushCoroutine(AsyncCheckFileIsConfig(fileName, onRevResult));
    }
    /// <summary>
    /// Reads and parses the whole file inside the coroutine. A null result or any exception gives
    /// false, and the callback is invoked once.
    /// </summary>
    IEnumerator AsyncCheckFileIsConfig(string fileName, Action<bool> onRevResult)
    {
        yield return null;

        try
        {
            var visionFormat = JsonMapper.ToObject<VisionProject>(File.ReadAllText(fileName));
            if (visionFormat == null)
            {
                onRevResult?.Invoke(false);
            }
            else onRevResult?.Invoke(true);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            onRevResult?.Invoke(false);
        }
    }
};
