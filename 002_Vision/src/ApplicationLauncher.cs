/*
 * Starts the player and carries it through its scenes. Awake marks the launcher as run, sets a
 * small window, initialises reporting, hooks the quit prompt and keeps this object alive across
 * scene loads. Start waits two short delays, then applies the command-line options, initialises
 * fonts and loads scene 2. When scene 2 loads, the screen takes the widest resolution and
 * project.fsv in the working directory is tried first as a zip package, then as a JSON project.
 * The matching reader loads it and, a second later, scene 1 switches the app into player mode; if
 * neither reader accepts the file, a message box is shown and the process is killed.
 */
using HinxCor.Unity;
using HinxCor.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 应用程序启动器.
/// </summary>
[DefaultExecutionOrder(1)]
public class ApplicationLauncher : MonoBehaviour
{
    /// <summary>
    /// Arguments are split on this character, and only items with exactly one '=' are kept, e.g.
    /// "mode=ultra".
    /// </summary>
    const char splitChar = '=';
    const string mode = "mode";
    const string mode_ultra = "ultra";
    const string mode_LightWeight = "lightweight";
    const string mode_LightWeight_tiny = "lightweight_tiny";
    const string fps = "showfps";

    const string @true = "true";
    const string @false = "false";

    public delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);

    /// <summary>
    /// SetLastError = true makes the runtime save the Win32 error after the call, so
    /// Marshal.GetLastWin32Error can read it.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);

    /// <summary>
    /// 单例
    /// </summary>
    public static ApplicationLauncher Singleton { get; internal set; }

    /// <summary>
    /// 加载应用程序
    /// </summary>
    private void Awake()
    {
        HasRunLauncher = true;
        // This 150 by 1 window is replaced by HandleLoadingProgress once the loading scene
        // arrives.
        Screen.SetResolution(150, 1, false);
        Vision.Reporter.VisionReporterUtility.INIT();
        Debug.Log("Application start");
        // Every quit request, including Close, passes through Application_wantsToQuit.
        Application.wantsToQuit += Application_wantsToQuit;
        Singleton = this;
        // The object must survive the single-mode loads of scenes 2 and 1, because its sceneLoaded
        // handler and its Update live on it.
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// 启动前处理
    /// </summary>
    void  PrestartAction()
    {
        HandleProgramArgument();
        FontManager.Initialize();
        SceneManager.LoadScene(2);  // Loading Step
    }
    /// <summary>
    /// Unity 启动函数
    /// </summary>
    private void Start()
    {
        // The handler is subscribed before PrestartAction loads scene 2, so it sees that load and
        // the later load of scene 1.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        // PrestartAction is scheduled through two nested DoInLater calls, each with a 0.05 delay.
        CoroutineHelper.DoInLater(() => {
            CoroutineHelper.DoInLater(() =>
            {
                PrestartAction();
            }, 0.05f);
        }, 0.05f);
    }
    /// <summary>
    /// 场景加载事件
    /// </summary>
    /// <param name="arg0"></param>
    /// <param name="arg1"></param>
    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        // Build index 1 is the player scene loaded by waitOneSecondAndLoadPlayer and index 2 is
        // the loading scene from PrestartAction. Other indices are ignored.
        switch (arg0.buildIndex)
        {
            case 1: HandlePlayer();break;
            case 2: HandleLoadingProgress();break;
        }
    }
    /// <summary>
    /// 是否已经运行启动程序
    /// </summary>
    public static bool HasRunLauncher { get; internal set; }

    /// <summary>
    /// Stays 0 unless the mode argument is lightweight (60), lightweight_tiny (45) or ultra (255).
    /// </summary>
    int TargetFrameRate;

    /// <summary>
    /// 空闲进程数量
    /// </summary>
    public static int FreeCount { get; internal set; }

    /// <summary>
    /// 更新Tasks
    /// </summary>
    private void Update()
    {
        // Applied every frame, so the rate chosen in HandleProgramArgument holds across scene
        // loads.
        Application.targetFrameRate = TargetFrameRate;
    }
    /// <summary>
    /// 程序加载
    /// </summary>
    [Obsolete("Player 默认全屏，无需控制",true)]
    static void ProgramLoadoutStartUp()
    {
        IntPtr ptrWnd = IntPtr.Zero;
        var process = System.Diagnostics.Process.GetCurrentProcess();
        uint processId = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;
        // The callback returns false at the first top-level window (no parent) owned by this
        // process, which stops EnumWindows and makes it return false. The handle is kept only when
        // that happened and the saved error is 0; otherwise the result is IntPtr.Zero.
        FlexibleUnityWindowHelper.UnityWindow = !EnumWindows((hwnd, lParam) =>
        {
            uint pid = 0;
            if (User32.GetParent(hwnd) == IntPtr.Zero)
            {
                User32.GetWindowThreadProcessId(hwnd, ref pid);
                if (pid == lParam)
                {
                    ptrWnd = hwnd;
                    // Clears the error so that a stop caused by a match is told apart from a real
                    // EnumWindows failure.
                    Kernel.SetLastError(0);
                    return false;
                }
            }
            return true;
        }, processId) &&
         Marshal.GetLastWin32Error() == 0 ? ptrWnd : IntPtr.Zero;


    }
    /// <summary>
    /// 处理播放器状态
    /// </summary>
    void HandlePlayer()
    {
        // Once isPlayer is set, Application_wantsToQuit lets the app quit without asking.
        VisionApp.AppState = ApplicationState.Play;
        VisionPlayer.isPlayer = true;
    }
    /// <summary>
    /// 处理加载进度
    /// </summary>
    void HandleLoadingProgress()
    {
        var resolutions = Screen.resolutions;
        Resolution r = default(Resolution);
        // Keeps the entry with the largest width; on equal widths the first one seen stays.
        foreach (var item in resolutions)
        {
            if (item.width > r.width)
                r = item;
        }
        Screen.SetResolution(r.width, r.height, true);
        CoroutineHelper.DoInLater(PreloadFunction, 0.25f);
    }
    void PreloadFunction()
    {
        CoroutineHelper.PushCoroutine(AsyncLoadFsvFileAndReloadPreviewer());
    }
    IEnumerator AsyncLoadFsvFileAndReloadPreviewer()
    {
        IFsvReader zip = new ZipCompressedFSVReader();
        string defaultFileName = "project.fsv";
        FileInfo finfo = new FileInfo(defaultFileName);
        bool isNewProjectFile = false;
        bool matchFinished = false;
        // ZipCompressedFSVReader.Match calls back from a worker task, so the flags are polled once
        // per frame here.
        zip.Match(finfo.FullName, s => { 
            isNewProjectFile = s;
            matchFinished = true;
        });
        TransferLoger.SetLog("文件校验中...");
        while (!matchFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        // If Match rejects the file, a second check runs here with Ionic's default IsZipFile.
        if(!isNewProjectFile)
           isNewProjectFile = Ionic.Zip.ZipFile.IsZipFile(finfo.FullName);
        //目标是一个压缩包
        if (isNewProjectFile)
        {
            yield return HandleReader(zip, finfo.FullName);
            AsyncLoadPlayer();
        }
        else
        {
            Debug.LogWarning(finfo.FullName + " Not an zip file.");
            IFsvReader textReader = new StringFSVReader();
            matchFinished = false;
            isNewProjectFile = false;

            // StringFSVReader.Match accepts the file only if the whole text deserialises into a
            // non-null VisionProject.
            textReader.Match(finfo.FullName, b => { isNewProjectFile = b; matchFinished = true; });
            while (!matchFinished)
            {
                yield return new WaitForEndOfFrame();
            }

            if (isNewProjectFile)
            {
                yield return HandleReader(textReader, finfo.FullName);
                AsyncLoadPlayer();
            }
            else
            {
                Debug.LogWarning("转换为vision project 的时候出错了");
                MessageBox.ShowTopMost("无法正常读取文件，输出过程中文件可能已经损坏，无法正常播放，程序即将退出", "文件损坏");
                QuitApp();
            }
        }
    }

    private IEnumerator HandleReader(IFsvReader reader, string fileName)
    {
        bool finishedHandle = false;
        // The callback is set before ReadFsvFile so that a quick finish is not missed. Only
        // OnFinished ends the wait, because OnError is not hooked here.
        reader.OnFinished = () => finishedHandle = true;
        reader.ReadFsvFile(fileName);
        while (!finishedHandle)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    void QuitApp()
    {
        System.Diagnostics.Process.GetCurrentProcess()?.Kill();// 不管关闭失败与否，直接结束进程完事
    }
    /// <summary>
    /// 关闭时处理
    /// </summary>
    static bool Application_wantsToQuit()
    {
        if (VisionPlayer.isPlayer)
            return true;
        // Returning false cancels the quit, so answering No keeps the app running.
        var res = MessageBox.ShowTopMost("是否退出程序", "退出程序", DefaultButtons.MB_YESNO, DefaultICON.MB_ICONQUESTION) == DialogResult.Yes;
        if(res)
            Debug.Log(DateTime.Now + " QUIT APP");
        return res;
    }
    void AsyncLoadPlayer()
    {
        CoroutineHelper.PushCoroutine(waitOneSecondAndLoadPlayer());
    }

    IEnumerator waitOneSecondAndLoadPlayer()
    {
        // WaitForSeconds counts scaled time, so Time.timeScale affects this delay.
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(1);  // Player
    }

    /// <summary>
    /// 最小化
    /// </summary>
    [Obsolete("Player 默认全屏，无需控制",true)]
    public void Minimum()
    {
        FlexibleUnityWindowHelper.Minimize();
    }
    /// <summary>
    /// 最大化
    /// </summary>
    [Obsolete("Player 默认全屏，无需控制", true)]
    public void Maximum()
    {
        FlexibleUnityWindowHelper.FullSizeWithoutFrame();
    }
    /// <summary>
    /// 窗口化
    /// </summary>
    [Obsolete("Player 默认全屏，无需控制", true)]
    public void Windowed()
    {
        FlexibleUnityWindowHelper.NormalSizeWithoutFrame();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // This goes through Application_wantsToQuit, which may show the Yes/No prompt.
        Application.Quit();
    }
    /// <summary>
    /// 最小化处理
    /// </summary>
    [Obsolete("Player 默认全屏，无需控制", true)]
    public void HandleMinimize()
    {
        Minimum();
    }
    /// <summary>
    /// 最大化处理
    /// </summary>
    [Obsolete("Player 默认全屏，无需控制",true)]
    public void HandleMaximize()
    {
        if (FlexibleUnityWindowHelper.FullScreen)
        {
            Windowed();
        }
        else
        {
            Maximum();
        }
    }
    /// <summary>
    /// 关闭处理
    /// </summary>
    public void HandleClose()
    {
        Close();
    }


    /// <summary>
    /// 处理程序加载选项
    /// </summary>
    private void HandleProgramArgument()
    {
        string[] args = Environment.GetCommandLineArgs();
        var dic = new Dictionary<string, List<string>>();
        foreach (var item in args)
        {
            // "mode=ultra" gives two parts and is kept. "a=b=c" gives three parts and a bare
            // argument gives one, and both are skipped.
            string[] subItem = item.Split(splitChar);
            if (subItem.Length == 2)
            {
                // A key given more than once collects all of its values in order.
                if (!dic.ContainsKey(subItem[0]))
                {
                    dic.Add(subItem[0], new List<string>());
                }
                try
                {
                    dic[subItem[0]].Add(subItem[1]);
                }
                catch (Exception e)
                {
                    Debug.LogWarning(string.Format("ArgumentHandleError: When {0} eqs {1}, throws {2}", subItem[0], subItem[1], e.ToString()));
                    //防止把用户带崩
                }
            }
        }
        if (dic.ContainsKey(mode))
            switch (dic[mode][0])
            {
                case mode_LightWeight:
                    TargetFrameRate = 60;
                    break;
                case mode_LightWeight_tiny:
                    TargetFrameRate = 45;
                    break;
                case mode_ultra:
                    TargetFrameRate = 255;
                    break;
                default:
                    Debug.LogError("Proxy program quality has set but not an rule-compliant parameters");
                    // Any other mode value ends the app with exit code -23.
                    Application.Quit(-23);
                    break;
            }
    }

    internal void LoadHomePage()
    {
    }

    internal void LoadEditor()
    {
    }

    internal void LoadRTEditor()
    {
    }

    internal void LoadLoading()
    {
    }

    internal static void ClearMemory()
    {
        
    }
}
