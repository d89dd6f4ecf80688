/*
 * Bootstraps the application from one persistent launcher object. It reads command-line arguments
 * for an IPC port and a frame-rate mode, opens two messaging channels and starts a background
 * database thread, then steps through resource, shape and font setup in a single coroutine before
 * routing to the home scene. Every scene change passes through loading scene 4: each Load method
 * replaces the only listener on OnLoaderSceneLoaded, loads scene 4, and that listener loads the
 * real target a second later. A sceneLoaded handler maps build indices 0 to 4 onto five
 * UnityEvents whose listeners set VisionApp.AppState, and quit requests are gated on that state.
 */
using HinxCor.Unity;
using HinxCor.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vision.Assets;
using Vision.Editor;
using Vision.Manager;
using Vision.Module;
using Vision.Reporter;
using Debug = UnityEngine.Debug;
using Image = UnityEngine.UI.Image;

/// <summary>
/// Order 1 makes this script's Awake, Start and Update run after scripts at the default order 0.
/// </summary>
[DefaultExecutionOrder(1)]
public class ApplicationLauncherV2 : MonoBehaviour
{
    #region programargs
    /// <summary>
    /// Keys and values of "key=value" command-line arguments read by HandleProgramArgument; the
    /// switch matching is case-sensitive, so "mode=High" counts as an invalid mode and quits.
    /// </summary>
    const string mode = "mode";
    const string mode_ultra = "ultra";
    const string mode_veryhigh = "veryhigh";
    const string mode_high = "high";
    const string mode_LightWeight = "lightweight";
    const string mode_LightWeight_tiny = "lightweight_tiny";
    const string fps = "showfps";
    const string _true = "true";
    const string _false = "false";
    const char splitChar = '=';
    #endregion
    [SerializeField] private Text ConsoleText;
    [SerializeField] private BuildinAssets BuildInAsset;
    [SerializeField] internal GameObject remider;
    /// <summary>
    /// Checked every frame in Update; once it exceeds 25, ClearMemory runs and resets it to 0, so
    /// 26 is the first value that triggers a cleanup.
    /// </summary>
    public static int FreeCount { get; set; } = 0;
    /// <summary>
    /// Cap applied only in OnInitFinishedLoadHomePage, since startup runs at 1000 from INIT;
    /// HandleProgramArgument replaces the default 240 according to the mode argument.
    /// </summary>
    private static int TargetFrameRate = 240;
    /// <summary>
    /// Set by QuitWithoutRequest so Application_wantsToQuit lets the quit through without showing
    /// any dialog.
    /// </summary>
    private static bool _quitWithoutRequest = false;

    #region win32
    private Point logPoint = new Point(12, 450);
    /// <summary>
    /// Callback signature for EnumWindows; returning false stops the enumeration, which
    /// GetProcessHandle uses to stop at the first matching window.
    /// </summary>
    public delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);
    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);
    #endregion

    #region 应用程序事件
    /// <summary>
    /// Raised by OnVisionLevelWasLoaded for build indices 0 to 4 in the order declared here; they
    /// are null until INIT creates them partway through workStart.
    /// </summary>
    public UnityEvent OnApplicationStart { get; set; }
    public UnityEvent OnHomePageLoaded { get; set; }
    public UnityEvent OnEditorLoaded { get; set; }
    public UnityEvent OnPreviewerLoaded { get; set; }
    public UnityEvent OnLoaderSceneLoaded { get; set; }
    #endregion

    #region 单例化处理
    /// <summary>
    /// Sets the static singleton and keeps the object alive across scene loads, so the scene events
    /// and coroutines outlive every scene; quit hooks are registered here before any startup work
    /// can fail.
    /// </summary>
    private void Awake()
    {
        INIT_GLOBAL_STATIC_SETTING();

        singleton = this;
        DontDestroyOnLoad(gameObject);
        InitializeBaseFunctions();
        DownloadHelper.CheckSUM();
        HasRunLauncher = true;

        AsyncIO.ForceDotNet.Force();
    }

    private void INIT_GLOBAL_STATIC_SETTING()
    {
        Ionic.Zip.ZipFile.DefaultEncoding = Encoding.UTF8;
    }

    /// <summary>
    /// True once Awake has run.
    /// </summary>
    public static bool HasRunLauncher { get; internal set; }
    /// <summary>
    /// Stays 0 when the first argument is missing or not a number.
    /// </summary>
    internal static int IPCPort { get; private set; }

    private void Start()
    {
        remider.SetActive(false);
        // The window handle is resolved before the startup coroutine, so FlexibleUnityWindowHelper
        // has a window to act on when Maximum and the other window calls run later.
        GetProcessHandle();
        StartCoroutine(workStart());
    }

    private void Update()
    {
        // Drives the editor utility every frame, but only while the editor scene has set the Edit
        // state.
        if (VisionApp.AppState == ApplicationState.Edit)
            VisionEditorUtility.Run();

        if (FreeCount > 25)
            ClearMemory();
    }
    #endregion

    private void OnApplicationFocus(bool focus)
    {
        // Resets the stored mouse position on refocus so the first input frame does not compute a
        // jump from where the cursor was before focus was lost.
        if (focus)
            UserInputUtility.LastFramePosition = Input.mousePosition;
    }

    /// <summary>
    /// Resets the counter first, then unloads unreferenced assets and forces a garbage collection;
    /// also called after a project finishes restoring.
    /// </summary>
    internal static void ClearMemory()
    {
        FreeCount = 0;
        Resources.UnloadUnusedAssets();
        GC.Collect();
        UnityEngine.Debug.Log(DateTime.Now + " clear memory usage");
    }

    /// <summary>
    /// Sets the bypass flag before Application.Quit so the wantsToQuit check returns true without
    /// asking; the code becomes the process exit code, such as -22 or -23 from argument checks.
    /// </summary>
    internal static void QuitWithoutRequest(int code = 0)
    {
        _quitWithoutRequest = true;
        Application.Quit(code);
    }

    /// <summary>
    /// Sends a shortened line over the S2C channel prefixed with "log_01|": a 50-character message
    /// becomes its first 40 characters plus "...". Nothing is sent unless the singleton and its
    /// ConsoleText are both assigned.
    /// </summary>
    internal static void Log(string condition)
    {
        if (singleton && singleton.ConsoleText)
        {
            string m = condition.Length <= 40 ? condition : condition.Remove(40) + "...";
            sc.SendString("log_01|" + m, null);
        }
    }
    private void OnDestroy()
    {
        // Aborts the background database thread when the launcher is destroyed.
        SQLThread?.Abort();
    }

    internal static ApplicationLauncherV2 singleton;

    /// <summary>
    /// Runs startup as a chain of waits: each while loop polls a readiness flag set elsewhere once
    /// per frame, and each yielded enumerator must finish before the next step starts.
    /// </summary>
    private IEnumerator workStart()
    {
        HandleProgramArgument();
        Screen.SetResolution(100, 2, false);
        yield return new WaitForEndOfFrame();

        try
        {
            // The C2S object runs as a server and the S2C object as a client; the static sc is
            // what Log and the final "killsu|0" message write through.
            cs = new SZMQ_C2S();
            sc = new SZMQ_S2C();
            cs.StartServer();
            sc.StartClient();
            sc.SendString("hello", null);
            UnityEngine.Debug.Log("SZMQ Finished.");
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError("zmq wait error");
            UnityEngine.Debug.LogException(ex);
            HinxCor.Win32.MessageBox.ShowTopMost("程序启动错误，无法挖掘ZMQ通道，请稍后重试");
            QuitWithoutRequest();
        }

        Log("Ready to startup..");
        RemoteResourceManager.Init();
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(1);

        INIT();
        VisionApp.INIT();
        // A background thread does not keep the process alive on exit; the loop below waits for it
        // to set tDB.LocalVerify before anything reads the database.
        SQLThread = new Thread(tDB.Main)
        {
            IsBackground = true,
        };
        SQLThread.Start();
        while (!tDB.LocalVerify)
            yield return new WaitForEndOfFrame();
        ShapeEnum.GetShapes();
        while (!ShapeEnum.ShapeIsReady)
            yield return new WaitForEndOfFrame();
        yield return LocalResourceManager.UpdateResourceInfoDatabaseAsync();
        yield return VisionApp.assets.FetchDataBaseInfo();
        yield return VisionApp.assets.RecordManagedBundles();

        VisionApp.HandleRemoteResource();

        yield return new WaitForEndOfFrame();

        VisionApp.assets.ReadLocalTextPresets();

        yield return new WaitForEndOfFrame();
        VisionManagerUtility.Init((error, msg) => { UnityEngine.Debug.Log(msg); });

        // Log output from the project manager is handed to CoroutineHelper.PushJob rather than
        // written directly from the callback.
        ProjectManagerUtility.INIT((finished, error, log) =>
        {
            CoroutineHelper.PushJob(() =>
            {
                if (error)
                    UnityEngine.Debug.LogError(log);
                else UnityEngine.Debug.Log(log);
            });
        });

        FontManager.Initialize();
        if (BuildInAsset)
        {
            yield return BuildInAsset.RegisterFontToSystem(() => { UnityEngine.Debug.Log("Register buildin assets finished."); });
        }

        // Set by the completion callback; the loop below keeps waiting even after the enumerator
        // returns, in case completion is reported later.
        bool finish_refreshFont = false;
        yield return VisionApp.FontCollection.UpdateLocalFontFilesAsync((log, p) => { Log(log); }, () => { finish_refreshFont = true; });
        while (!finish_refreshFont)
            yield return new WaitForEndOfFrame();

        UnityEngine.Debug.Log("刷新字体数据完成");
        yield return new WaitForEndOfFrame();
        // Local fonts are registered only after the font files are refreshed, and sorted only
        // after all are registered.
        yield return RegisterLocalFonts();
        yield return new WaitForEndOfFrame();
        FontManager.SortFonts();

        VisionFontSelection.Init();
        yield return new WaitForEndOfFrame();
        // Scene-event listeners must be attached before the home page loads, or OnHomePageLoaded
        // would fire with none attached.
        RegisterProgramSceneLoadEvent();

        CoroutineHelper.PushCoroutine(OnInitFinishedLoadHomePage());
        UnityEngine.Debug.Log("欢迎使用魅演3D");
        // Sent 0.125 seconds after startup finishes, once the home page coroutine has been queued.
        CoroutineHelper.DoInLater(() => { sc.SendString("killsu|0", null); }, .125f);
    }

    /// <summary>
    /// Registers each stored font with FontManager and records its name mapping; a font that fails
    /// to build or register is logged and skipped, and one font is handled per frame to spread the
    /// work.
    /// </summary>
    private IEnumerator RegisterLocalFonts()
    {
        List<FontFile> fonts = objectDao.Get<FontFile>();
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < fonts.Count; i++)
        {
            VisionFontCreateInfo info = VisionApp.FontCollection.BuildVisionFontCreateFrom(fonts[i]);
            try
            {
                if (info != null)
                {
                    FontManager.RegisterFont(info);
                    Global.Log.Normal("注册字体:" + fonts[i].TrueTypeName);
                    FontManager.FontNamesOverride.Add(fonts[i].FontName, fonts[i].TrueTypeName);
                }
                else
                {
                    UnityEngine.Debug.LogError("Build not vision-font from " + fonts[i]?.FontName);
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError("Error with font : " + fonts[i]?.FilePath);
                UnityEngine.Debug.LogException(ex);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Creates the five scene events and hooks scene load and unload handlers; must run before
    /// RegisterProgramSceneLoadEvent adds listeners.
    /// </summary>
    private void INIT()
    {
        Application.targetFrameRate = 1000;
        OnApplicationStart = new UnityEvent();
        OnHomePageLoaded = new UnityEvent();
        OnEditorLoaded = new UnityEvent();
        OnPreviewerLoaded = new UnityEvent();
        OnLoaderSceneLoaded = new UnityEvent();
        SceneManager.sceneLoaded += OnVisionLevelWasLoaded;
        SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
    }

    /// <summary>
    /// Leaving the previewer (3) or editor (2) unloads every loaded AssetBundle together with
    /// objects loaded from it, then frees memory; the editor case also clears VisionApp.assets
    /// first.
    /// </summary>
    private void SceneManager_sceneUnloaded(Scene scene)
    {
        if (scene.buildIndex == 3)
        {
            foreach (AssetBundle bundle in AssetBundle.GetAllLoadedAssetBundles())
            {
                UnityEngine.Debug.Log("unload Already loaded bundle " + bundle.name);
                bundle.Unload(true);
            }
            Resources.UnloadUnusedAssets();
            GC.Collect();
            UnityEngine.Debug.Log("预览,清理一次资源");
        }
        if (scene.buildIndex == 2)
        {
            VisionApp.assets.Clear();
            foreach (AssetBundle bundle in AssetBundle.GetAllLoadedAssetBundles())
                bundle.Unload(true);
            Resources.UnloadUnusedAssets();
            GC.Collect();
            UnityEngine.Debug.Log("编辑器场景卸载,清理一次资源");
        }
        // Runs for every unloaded scene, including those other than 2 and 3.
        VisionTipsText.Close();
    }

    /// <summary>
    /// Binds state changes to scene events: home sets TmpManage and clears the bundle cache, editor
    /// restores the project, initialises assets and sets Edit, and previewer sets Play. The 2D
    /// lockers are predicates reporting whether a panel is open.
    /// </summary>
    private void RegisterProgramSceneLoadEvent()
    {
        OnEditorLoaded.AddListener(InitializeScene);
        VisionApp.AppState = ApplicationState.Nil;
        VisionApp.Register2DLockers(CanvasSettingPanel.GetState);
        VisionApp.Register2DLockers(() => MonoUISingleton<AccountStatePanel>.IsOn);
        VisionApp.Register2DLockers(() => MonoUISingleton<AccountLoginPanel>.IsOn);
        VisionApp.Register2DLockers(() => MonoUISingleton<AccountRegisterPanel>.IsOn);
        VisionApp.Register2DLockers(() => EwbManager.UpgradeWindowIsOn);
        OnHomePageLoaded.AddListener(() => VisionApp.AppState = ApplicationState.TmpManage);

        OnHomePageLoaded.AddListener(() =>
        {
            VisionApp.ClearBundleCache();
        });

        OnEditorLoaded.AddListener(VisionApp.assets.Init);
        OnEditorLoaded.AddListener(() => VisionApp.AppState = ApplicationState.Edit);

        OnPreviewerLoaded.AddListener(() => VisionApp.AppState = ApplicationState.Play);
    }

    private void InitializeBaseFunctions()
    {
        VisionReporterUtility.INIT();
        Application.quitting += Application_quitting;
        Application.wantsToQuit += Application_wantsToQuit;
    }

    /// <summary>
    /// Minimizes the window and then ends the process from inside the quitting callback.
    /// </summary>
    private void Application_quitting()
    {
        Minimum();
        KillAppMySelf();
    }

    private void KillAppMySelf()
    {
        System.Diagnostics.Process.GetCurrentProcess()?.Kill();
    }

    /// <summary>
    /// Waits at least 1.5 seconds and then for AssetsUtility.INITFINISHED, applies the chosen frame
    /// rate, and goes to the loading scene with OnStartProgram as its single listener.
    /// </summary>
    private IEnumerator OnInitFinishedLoadHomePage()
    {
        yield return new WaitForSeconds(1.5f);
        while (!AssetsUtility.INITFINISHED)
            yield return new WaitForEndOfFrame();
        if (!Application.targetFrameRate.Equals(TargetFrameRate))
            Application.targetFrameRate = TargetFrameRate;
        CustomCursor.Hide();
        OnLoaderSceneLoaded.RemoveAllListeners();
        OnLoaderSceneLoaded.AddListener(OnStartProgram);
        LoadLoading();
        Maximum();
    }

    /// <summary>
    /// Runs once the loading scene appears: the home scene follows one second later and the daily
    /// ads check two seconds later.
    /// </summary>
    private static void OnStartProgram()
    {
        LoadHomeIn1s();
        CheckShowAdsIn2s();
    }

    private static void CheckProgramUpgrade()
    {
        VersionInfo.CheckUpgrade(OnloadLatestProgramInfo, OnNetErr);
    }

    /// <summary>
    /// Shows the upgrade window only when the remote version is newer, no stored version has the
    /// same toInt value, and the version is a release or the update is forced.
    /// </summary>
    private static void OnloadLatestProgramInfo(VersionInfo.VersionDetail detail)
    {
        VisionEditorVersion ver = detail.version;
        if (ver > VisionApp.Version)
        {
            List<VisionEditorVersion> vers = objectDao.Get<VisionEditorVersion>();
            VisionEditorVersion find = vers.Find(v => v.toInt() == ver.toInt());
            if (find is null)
                if (ver.Mark == VersionMark.Release || detail.forceUpdate)
                    VisionUpgradeWindow.SetOn(detail);
        }
    }

    private static void OnNetErr()
    {

    }

    /// <summary>
    /// The marker is "*" plus the day of the year, e.g. "*45"; if the stored value is "*44" or
    /// missing, it is overwritten and the ads page opens two seconds later, so it opens once per
    /// marker value.
    /// </summary>
    private static void CheckShowAdsIn2s()
    {
        string dayMarker = "*" + DateTime.Now.DayOfYear.ToString();
        string key_lastRun = "runlastday";
        if (!SQLDAO.TryReadConfig(key_lastRun, out string lastRun) || !lastRun.Equals(dayMarker))
        {
            SQLDAO.WriteConfig(key_lastRun, dayMarker, true);
            CoroutineHelper.DoInLater(() =>
            {
                EwbManager.OpenAdsPage();
            }, 2f);
        }
    }
    /// <summary>
    /// After one second loads the home scene, sets up the window helper, shows the cursor, sorts
    /// text presets, logs in and starts the upgrade check.
    /// </summary>
    private static void LoadHomeIn1s()
    {
        CoroutineHelper.DoInLater(() =>
        {
            SceneManager.LoadScene(1);
            FlexibleUnityWindowHelper.INIT();
            CustomCursor.Show();
            VisionApp.assets.TextPresets.Sort(new sorttxtCN(1));
            Account.Login((loginState, loginResult) =>
            {

            });
            CheckProgramUpgrade();
        }, 1f);
    }

    /// <summary>
    /// Orders presets by whether their font supports Chinese; with inR = 1 a supporting font sorts
    /// before one without (Compare returns -1), and a negative inR reverses that. Equal cases
    /// return 0, so their relative order is left to the sort.
    /// </summary>
    class sorttxtCN : IComparer<VisionTextPreset>
    {
        int inR = 1;
        public sorttxtCN(int inr)
        {
            inR = inr;
        }
        public int Compare(VisionTextPreset x, VisionTextPreset y)
        {
            bool xcn = x.Font.GetFont().CN_Support;
            bool ycn = y.Font.GetFont().CN_Support;
            if (xcn && !ycn)
                return -1 * inR;
            else if (!xcn & ycn)
                return inR;
            else return 0;
        }
    }

    #region 窗口导航功能
    public static void Minimum() { FlexibleUnityWindowHelper.Minimize(); }
    public static void Maximum() { FlexibleUnityWindowHelper.FullSizeWithoutFrame(); }
    public static void Windowed() { FlexibleUnityWindowHelper.NormalSizeWithoutFrame(); }
    #endregion

    #region 窗口导航按钮事件
    public static void HandleMinimize() { Minimum(); }
    /// <summary>
    /// Toggles between full size and normal windowed size, both without a frame.
    /// </summary>
    public static void HandleMaximize()
    {
        if (FlexibleUnityWindowHelper.FullScreen)
            Windowed();
        else Maximum();
    }
    public static void HandleClose() { Application.Quit(); }
    public static void MoveWindow() { FlexibleUnityWindowHelper.DragWindow(); }
    #endregion

    /// <summary>
    /// Restores the current project asynchronously; the completion callback restores animations,
    /// logs the result, frees memory, focuses the camera and records the open-history entry. The
    /// skybox and sunlight below are set right after the restore starts, without waiting for it.
    /// </summary>
    private void InitializeScene()
    {
        VisionEditorUtility.Initialize();
        ProcessDebuger.Open();
        VisionProject proj = ProjectManagerUtility.Current;
        VisionApp.Builder.AsyncRestoreVisionProject(proj, (finished, exitlog) =>
       {
           VisionApp.AnimationEditor.RestoreAnimates();
           if (!finished)
               UnityEngine.Debug.LogError(exitlog);
           else UnityEngine.Debug.Log(exitlog);
           ClearMemory();
           ViewInfo view = proj?.EditorModule?.viewInfo;
           if (view != null)
               CameraView.Singleton.FocusTo_0(view.CameraPosition);
           if(!string.IsNullOrEmpty(ProjectSaver.SaveLocation))
                objectDao.Database.AddOpenTemplateHistory(ProjectSaver.SaveLocation, proj.ProjectInfo.ProjectName, VisionApp.Version.ToString());

           ProcessDebuger.Close();
       },
            (process, log) =>
       {
           ProcessDebuger.Log(process, log);
        });
        VisionApp.Editor.TryLoadSkyboxFromTemp();
        if (proj.Sunlight != null)
            VisionApp.Editor.SetSunlight(proj.Sunlight);
    }

    /// <summary>
    /// Unity cancels the quit when this returns false. Checks run in order: forced quit, then Nil
    /// state quits at once, Edit checks for unsaved changes, and any other state asks for
    /// confirmation.
    /// </summary>
    private bool Application_wantsToQuit()
    {
        if (_quitWithoutRequest)
            return true;
        if (VisionApp.AppState == ApplicationState.Nil)
            return true;
        if (VisionApp.AppState == ApplicationState.Edit)
            return CheckVisionEditor();
        return ConfirmQuit();
    }

    private bool CheckVisionEditor()
    {
        if (VisionApp.GetIsProjectHasNew())
        {
            // Cancel keeps the app running, No quits without saving, and Yes quits only if
            // QuitSaveProject returns true.
            DialogResult dlg = HinxCor.Win32.MessageBox.ShowTopMost("项目有更改且尚未保存，是否保存内容并且退出", "退出程序", DefaultButtons.YesNoCancel);
            switch (dlg)
            {
                case DialogResult.Cancel:
                    return false;
                case DialogResult.No:
                    return true;
                case DialogResult.Yes:
                    return VisionApp.Editor.QuitSaveProject();
                default:
                    UnityEngine.Debug.LogError("退出检测的时候返回了错误的结果：" + dlg);
                    return true;
            }
        }
        return ConfirmQuit();
    }

    private bool ConfirmQuit()
    {
        bool accept = HinxCor.Win32.MessageBox.ShowTopMost("是否退出程序", "退出程序", DefaultButtons.YesNo, DefaultICON.Question) == DialogResult.Yes;
        if (accept)
            UnityEngine.Debug.Log(DateTime.Now + " QUIT APP");
        return accept;
    }
    private void OnVisionLevelWasUnLoaded(Scene arg0)
    {
        VisionTipsText.Close();
    }

    /// <summary>
    /// Build index mapping: 0 start, 1 home page, 2 editor, 3 previewer, 4 loading scene; other
    /// indices such as 5 raise no event.
    /// </summary>
    private void OnVisionLevelWasLoaded(Scene level, LoadSceneMode arg1)
    {
        switch (level.buildIndex)
        {
            case 0:
                OnApplicationStart.Invoke();
                break;
            case 1:
                OnHomePageLoaded.Invoke();
                break;
            case 2:
                OnEditorLoaded.Invoke();
                break;
            case 3:
                OnPreviewerLoaded.Invoke();
                break;
            case 4:
                OnLoaderSceneLoaded.Invoke();
                break;
            default: break;
        }
    }

    /// <summary>
    /// Reads the IPC port and then parses "key=value" pairs. A missing mode quits with -22 and an
    /// unknown one with -23; otherwise the mode picks a frame rate from 45 (lightweight_tiny) up to
    /// 255 (ultra).
    /// </summary>
    private void HandleProgramArgument()
    {
        string[] args = Environment.GetCommandLineArgs();
        // The first argument after the program's own path is taken as the IPC port. When it does
        // not parse, the port stays 0 and startup goes on with only a warning.
        if (args.Length > 1 && int.TryParse(args[1], out int p))
            IPCPort = p;
        else UnityEngine.Debug.LogWarning("unable parse ipc server port.");
        Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();

        foreach (string arg in args)
        {
            string[] kv = arg.Split(splitChar);
            // Arguments without exactly one '=' are skipped, so "mode=high=x" is ignored; repeated
            // keys collect every value.
            if (kv.Length == 2)
            {
                if (!dict.ContainsKey(kv[0]))
                    dict.Add(kv[0], new List<string>());
                try
                {
                    dict[kv[0]].Add(kv[1]);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogWarning(string.Format("ArgumentHandleError: When {0} eqs {1}, throws {2}", kv[0], kv[1], ex.ToString()));
                }
            }
        }
        if (dict.ContainsKey(mode))
        {
            // Only the first value of a repeated mode key is used.
            string value = dict[mode][0];
            switch (value)
            {
                case mode_LightWeight:
                    TargetFrameRate = 60;
                    break;
                case mode_LightWeight_tiny:
                    TargetFrameRate = 45;
                    break;
                case mode_high:
                    TargetFrameRate = 120;
                    break;
                case mode_veryhigh:
                    TargetFrameRate = 144;
                    break;
                case mode_ultra:
                    TargetFrameRate = 255;
                    break;
                default:
                    UnityEngine.Debug.LogError("Proxy program quality has set but not an rule-compliant parameters:" + value);
                    QuitWithoutRequest(-23);
                    break;
            }
        }
        else
        {
            UnityEngine.Debug.LogError("Proxy program quality not found rule-compliant parameters");
            QuitWithoutRequest(-22);
        }
    }

    /// <summary>
    /// Finds the first top-level window owned by this process. The callback clears the last error
    /// before stopping, so a false result with error 0 means a match was found.
    /// </summary>
    private static void GetProcessHandle()
    {
        IntPtr ptrWnd = IntPtr.Zero;
        uint uiPid = (uint)Process.GetCurrentProcess().Id;     // 当前进程 ID

        FlexibleUnityWindowHelper.UnityWindow = EnumWindows(new WNDENUMPROC(delegate (IntPtr hwnd, uint lParam)
        {
            uint uiPid1 = 0;

            if (User32.GetParent(hwnd) == IntPtr.Zero)
            {
                User32.GetWindowThreadProcessId(hwnd, ref uiPid1);
                if (uiPid1 == lParam)// 找到进程
                {
                    ptrWnd = hwnd;
                    Kernel.SetLastError(0);      // 设置无错误
                    return false;   // 返回 false 以终止枚举窗口
                }
            }

            return true;
        }), uiPid)
            || Marshal.GetLastWin32Error() != 0 ? IntPtr.Zero : ptrWnd;
    }

    /// <summary>
    /// Listener must be replaced before LoadLoading, since loading scene 4 fires
    /// OnLoaderSceneLoaded and would otherwise run a stale target.
    /// </summary>
    public void LoadHomePage()
    {
        CustomCursor.Hide();
        OnLoaderSceneLoaded.RemoveAllListeners();
        OnLoaderSceneLoaded.AddListener(() =>
        {
            CoroutineHelper.DoInLater(() =>
            {
                SceneManager.LoadScene(1);
                CustomCursor.Show();
            }, 1f);
        });
        LoadLoading();
    }
    /// <summary>
    /// Loads scene 5 a second after the loading scene appears; that scene raises no launcher event.
    /// </summary>
    internal void LoadMovieDirector()
    {
        OnLoaderSceneLoaded.RemoveAllListeners();
        OnLoaderSceneLoaded.AddListener(() =>
        {
            CoroutineHelper.DoInLater(() =>
            {
                SceneManager.LoadScene(5);
            }, 1f);
        });
        LoadLoading();
    }

    public void LoadEditor()
    {
        OnLoaderSceneLoaded.RemoveAllListeners();
        OnLoaderSceneLoaded.AddListener(() =>
        {
            CoroutineHelper.DoInLater(() =>
            {
                SceneManager.LoadScene(2);
            }, 1f);
        });
        LoadLoading();
    }

    /// <summary>
    /// Does the same as LoadEditor and loads scene 2.
    /// </summary>
    public void LoadRTEditor()
    {
        OnLoaderSceneLoaded.RemoveAllListeners();
        OnLoaderSceneLoaded.AddListener(() =>
        {
            CoroutineHelper.DoInLater(() =>
            {
                SceneManager.LoadScene(2);
            }, 1f);
        });
        LoadLoading();
    }

    [Obsolete("使用编辑器状态预览代替方案", true)]
    public void LoadPreviewer()
    {
        OnLoaderSceneLoaded.RemoveAllListeners();
        OnLoaderSceneLoaded.AddListener(() =>
        {
            CoroutineHelper.DoInLater(() =>
            {
                SceneManager.LoadScene(3);
            }, 1f);
        });
        LoadLoading();
    }

    /// <summary>
    /// Always loads scene 4, whose load event runs whichever listener was last installed.
    /// </summary>
    public void LoadLoading()
    {
        SceneManager.LoadScene(4);
    }

    #region 静态接口
    static SZMQ_C2S cs;
    static SZMQ_S2C sc;
    #endregion

    #region SQLITE3
    Thread SQLThread;
    #endregion
}
