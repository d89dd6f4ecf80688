/*
 * Loads a project packed as a zip. Match tests the zip format on a worker task. ReadFsvFile builds
 * a VisionProjectTemp, and when it reports that it is ready, a coroutine reads the "____config"
 * item into ProjectManagerUtility.Current. Each remaining item is then registered by name: fixed
 * "____" names go to their own routines, names with an extension go to the handler for that
 * extension, and names without a dot load as asset bundles. OnFinished follows the last item, and
 * the handler table is static and shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Vision.Manager.TempFileSys;
using Vision.Module;
using Ionic.Zip;
using System.Threading.Tasks;
using Vision.Manager;
using HinxCor.Win32;
using HinxCor.Unity;
using LitJson;

public class ZipCompressedFSVReader : IFsvReader
{
    public VisionProjectTemp temp { get; set; }
    public Action OnFinished { get; set; }
    public Action OnError { get; set; }
    public Action<string> OnLog { set; get; }

    private void _nod() { }

    public ZipCompressedFSVReader()
    {
        OnFinished = new Action(_nod);
        // Log text is forwarded to TransferLoger, while the other callbacks start as no-ops.
        OnLog = log => { TransferLoger.SetLog(log); };
        OnError = new Action(_nod);
    }
    /// <summary>
    /// 检查指定文件是否为压缩包
    /// </summary>
    /// <param name="fileName"></param>
    public void Match(string fileName, Action<bool> onRevResult)
    {
        // onRevResult runs on the worker thread, not Unity's main thread. Any exception reports
        // false.
        Task.Run(delegate { try { bool b = ZipFile.IsZipFile(fileName, false); onRevResult?.Invoke(b); } catch { onRevResult?.Invoke(false); } });
    }
    public void ReadFsvFile(string fileName)
    {
        // OnCreateTempFinished starts registration. Errors reach OnError without their message,
        // and abort, progress and warning are ignored.
        temp = new VisionProjectTemp(fileName, OnCreateTempFinished,


            new VisionAsyncLogHandler()
            {
                Log = OnLog,
                Error = ((string err) => { OnError(); }),
                Finished = FinishedUnCompressFiles,
                OnAbort = _nod,
                Progress = fl => _nod(),
                Warning = w => _nod()
            });

    }

    private void FinishedUnCompressFiles(bool FinishedComplete, string message)
    {
        //在加载配置文件的时候已经处理过了。
    }

    private void OnCreateTempFinished()
    {
        CoroutineHelper.PushCoroutine(AsyncRegisterBundles());
    }
    static Dictionary<string, ITempFileHandler> tempFileHandles;

    IEnumerator AsyncRegisterBundles()
    {
        yield return new WaitForEndOfFrame();

        var keys = new List<string>(temp.Items.Keys);
        if (!temp.Items.ContainsKey("____config") || !keys.Contains("____config"))
        {
            // Without a config item the coroutine ends here, calling neither OnFinished nor
            // OnError.
            MessageBox.ShowTopMost("无法加载到项目配置文件，请检查项目是否已经损坏");
            yield break;
        }

        string jsonStr = File.ReadAllText(temp.Items["____config"].ReferenceFileName);
        try
        {
            ProjectManagerUtility.Current = JsonMapper.ToObject<VisionProject>(jsonStr);
            Debug.Log("Has Read config");
        }
        catch
        {
            // A config that fails to parse also ends the coroutine without OnFinished.
            MessageBox.ShowTopMost("文件可能已经损坏，无法打开：01");
            yield break;
        }
        // Removed so that the loop below does not register the config again.
        keys.Remove("____config");

        // Must run before Register, because ManagerProjectBundleOrManifestStream reads the static
        // table it builds.
        InitTempFileHandles();
        foreach (var item in keys.ToArray())
        {
            // Items are registered one at a time, with a frame between them.
            yield return Register(item, temp.Items[item]);
            yield return new WaitForEndOfFrame();
        }
        OnFinished?.Invoke();
    }

    private void InitTempFileHandles()
    {
        // The table is rebuilt on each call. Dictionary.Add throws on a repeated key, so every
        // handler's Handler string must be unique and different from "old", "vlf" and "ainf".
        tempFileHandles = new Dictionary<string, ITempFileHandler>();
        var workflow = new List<ITempFileHandler>();
        var vlf = new FormatBakHandler();
        workflow.Add(vlf);
        workflow.Add(new ImageDataStreamHandler());
        workflow.Add(new Unity3DFileHandler());
        workflow.Add(new BundleManifestStreamHandler());
        workflow.Add(new ExtractFontAssetHandler());

        for (int i = 0; i < workflow.Count; i++)
        {
            tempFileHandles.Add(workflow[i].Handler, workflow[i]);
        }
        // The FormatBakHandler instance is reached both by its own Handler key and by these three
        // aliases.
        tempFileHandles.Add("old", vlf);
        tempFileHandles.Add("vlf", vlf);
        tempFileHandles.Add("ainf", vlf);
    }

    internal static IEnumerator Register(string itemname, TempItem tmp)
    {
        TransferLoger.SetLog("注册" + itemname);
        // Matches the full item name. Any name outside these cases goes to the bundle-or-extension
        // route.
        switch (itemname)
        {
            case "____skybox":
                yield return ManagerProjectSkyboxStream(itemname, tmp);
                break;
            case "____bgm":
                yield return ManagerProjectBgmStream(itemname, tmp);
                break;
            case "____skyboxthumb":
                yield return ManagerProjectSkyboxThumbStream(itemname, tmp);
                break;
            case "____ground":
                yield return ManagerProjectGroundStream(itemname, tmp);
                break;
            case "____config":
                //没啥用
                break;
            default:
                yield return ManagerProjectBundleOrManifestStream(itemname, tmp);
                break;
        }
    }

    private static IEnumerator ManagerProjectBundleOrManifestStream(string name, TempItem tmp)
    {
        if (name.Contains("."))
        {
            // The extension is the text after the last dot, so "a.b.png" gives "png". The lookup
            // is case-sensitive.
            string rname = name.Remove(0, name.LastIndexOf('.') + 1);
            if (tempFileHandles.ContainsKey(rname))
            {
                // Handle is called synchronously; nothing is awaited here.
                tempFileHandles[rname].Handle(name, tmp);
            }
            else
            {
                Debug.LogWarningFormat("unknown format '{0}' with name {1}", rname, name);
            }
        }
        else
        {
            // A name without a dot is loaded as an asset bundle from the extracted temp file, and
            // the coroutine waits for the request.
            var bundleloadrequest = AssetBundle.LoadFromFileAsync(tmp.ReferenceFileName);
            yield return bundleloadrequest;
            var bundle = bundleloadrequest.assetBundle;
        }
    }

    private static void HandleImageDataStream(string name, TempItem tmp)
    {
        VisionManager.Assets.Image.ImageAsset ia = VisionManager.Assets.Image.ImageAsset.FromFile(tmp.ReferenceFileName);
        VisionApp.assets.AddImage(ia);
        ia.Get();
    }

    private static IEnumerator ManagerProjectGroundStream(string itemname, TempItem tmp)
    {
        yield return null;
    }

    private static IEnumerator ManagerProjectSkyboxThumbStream(string itemname, TempItem tmp)
    {
        yield return null;
    }

    private static IEnumerator ManagerProjectBgmStream(string itemname, TempItem tmp)
    {
        yield return null;
    }

    private static IEnumerator ManagerProjectSkyboxStream(string itemname, TempItem tmp)
    {
        yield return null;
    }
};
