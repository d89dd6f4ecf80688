/*
 * Runs a loaded project as a step-by-step presentation. In play state, VisionPlayer first loads
 * display settings. It then starts PlayerBuilder's async restore and waits for its callback. Next
 * it builds a Band with one camera-focus step per group and jumps to StartIndex. Update then eases
 * the play button and progress bar, reads keys and advances auto play on a timer. Band is a linked
 * list of actions with a cursor. CameraDisplayerBridge renders a camera into a RawImage through a
 * temporary RenderTexture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using HinxCor.Unity;
using HinxCor.Win32;
using NAudio.Wave;
using UnityEngine;
using UnityEngine.UI;
using Vision.Manager;
using Vision.Module;




/// <summary>
/// Two flags gate the player. Update does nothing until buildSceneFinished is set by the build
/// callback. Step buttons do nothing until readyToPlay is set at the end of WaitVisionInitFinished.
/// </summary>
[Obsolete("2020-03-24 开始使用editor预览工具预览；不再使用独立的vision preview. vision player 仅仅存在 player.")]
public class VisionPlayer : MonoBehaviour
{
    /// <summary>
    /// Set by the player's launcher; the editor's preview leaves it false, so QuitPlay goes back
    /// to the editor there.
    /// </summary>
    public static bool isPlayer;
    /// <summary>
    /// Seconds between auto steps, clamped to 0.1–6000 when settings load.
    /// </summary>
    private float FreezeTimeStep
    {
        get { return Setting.StageTime; }
    }
    [Header("Zoom buttons")]
    public Button zoomin;
    public Button zoomout;
    public Button zoomreset;

    [Header("Player Function")]
    public Button PlayFirst;
    public Button PlayNext;
    public Text ProgressText;
    public Button PlayPrev;
    public Button PlayLast;
    public Button AutoPlay;
    public GameObject PlayLogo, PauseLogo;

    public UserRect HoverPlay;

    [Header("Other")]
    public Button Drawsth;

    public Button ShowAbout;
    /// <summary>
    /// 退出播放
    /// </summary>
    public Button QuitPlayButtom;
    [Header("非主按钮类")]
    public AuthorAboutPanel AboutPanel;
    public GameObject LastPage;
    public GameObject InitialMask;

    public Slider Progress;
    /// <summary>
    /// Group index to open at. 0 plays the first step, and other values go through Band.ZoomIndex,
    /// which clamps out-of-range values to the first or last step.
    /// </summary>
    internal static int StartIndex = 0;
    [SerializeField]
    private Image SliderFerg;
    [SerializeField]
    private Image SliderBarg;
    private bool buildSceneFinished;
    private bool readyToPlay;
    private Band playBand;

    private CanvasGroup PlayBtnAlpha;

    /// <summary>
    /// The flag lives in the project's display setting, so toggling it changes Setting.AutoPlay
    /// itself.
    /// </summary>
    public bool IsAutoPlay
    {
        get => Setting.AutoPlay;
        private set
        {
            Debug.Log(string.Format("Set Play State.{0}", value));
            Setting.AutoPlay = value;
        }
    }

    /// <summary>
    /// Seconds left before the next auto step; AutoPlayScenes counts it down.
    /// </summary>
    private float FreezeTime = 0;
    /// <summary>
    /// 进度提示条
    /// </summary>
    private float destinate = 0;

    public VisionDisplaySetting Setting
    {
        get; private set;
    }

    private WaveOutEvent player;

    // Start is called before the first frame update
    void Start()
    {
        SubscribeEvents();
        PlayBtnAlpha = AutoPlay.GetComponent<CanvasGroup>();
        QuitPlayButtom?.onClick.AddListener(() => { QuitPlay(); });
        // Only in play state; once init finishes, the play and pause logos are set to match the
        // auto-play flag.
        if (VisionApp.AppState == ApplicationState.Play)
            CoroutineHelper.PushCoroutine(WaitVisionInitFinished(() => { PlayLogo.SetActive(!IsAutoPlay); PauseLogo.SetActive(IsAutoPlay); }));
    }

    // Update is called once per frame
    void Update()
    {
        // Until the scene is built, even Escape and the arrow keys are ignored.
        if (!buildSceneFinished)
            return;
        if (HoverPlay.MouseOn && UserInputUtility.GetDown(0))
            AutoPlayClicked();
        // Each frame the alpha moves an eighth of the remaining way, for example 0 → 0.125 → 0.234
        // while hovered, so the fade speed depends on frame rate.
        PlayBtnAlpha.alpha = Mathf.Lerp(PlayBtnAlpha.alpha, (HoverPlay.MouseOn ? 1 : 0), 0.125f);
        if (Progress)
        {
            Progress.maxValue = 1;
            Progress.minValue = 0;
            // The bar eases the same way toward destinate. destinate is the band's Percentage, for
            // example 0.5 on step 2 of 4.
            Progress.value = Mathf.Lerp(Progress.value, destinate, 0.125f);
        }
        if (playBand != null)
        {
            ProgressText.text = playBand.ToString();
            destinate = playBand.Percentage;
        }

        // Escape quits. Space or Right goes to the next step and Left to the previous one, and
        // both cancel auto play.
        if (UserInputUtility.GetDown(KeyCode.Escape))
            QuitPlay();
        if (UserInputUtility.GetDown(KeyCode.Space) || UserInputUtility.GetDown(KeyCode.RightArrow))
            PlayNextFrame();
        if (UserInputUtility.GetDown(KeyCode.LeftArrow))
            PlayPrevFrame();
        // A manual step earlier in this frame has already cleared IsAutoPlay, so the timer does
        // not also advance.
        if (IsAutoPlay)
            AutoPlayScenes();


    }


    private void SubscribeEvents()
    {
        zoomin.onClick.AddListener(() => { Zoomin(); });

        zoomout.onClick.AddListener(() => { Zoomout(); });


        zoomreset.onClick.AddListener(() => { ZoomReset(); });
        // These buttons also get a ZoomReset listener below. UnityEvent calls listeners in the
        // order they were added, so the step runs before the field of view is reset.
        PlayFirst.onClick.AddListener(() => { PlayFirstFrame(); });
        PlayNext.onClick.AddListener(() => { PlayNextFrame(); });
        PlayPrev.onClick.AddListener(() => { PlayPrevFrame(); });
        PlayLast.onClick.AddListener(() => { PlayLastFrame(); });

        ShowAbout.onClick.AddListener(() => { if (AboutPanel.IsOn) { AboutPanel.SetOff(); } else { AboutPanel.SetOn(); } });


        //功能按钮重置相机视角
        PlayNext.onClick.AddListener(() => { ZoomReset(); });
        PlayLast.onClick.AddListener(() => { ZoomReset(); });
        PlayPrev.onClick.AddListener(() => { ZoomReset(); });
        PlayFirst.onClick.AddListener(() => { ZoomReset(); });
        // The AutoPlay button only resets the zoom here; the play/pause toggle comes from clicking
        // inside HoverPlay in Update.
        AutoPlay.onClick.AddListener(() => { ZoomReset(); });
    }

    /// <summary>
    /// Each manual navigation cancels auto play, even when the player is not ready yet.
    /// </summary>
    private void PlayFirstFrame()
    {
        if (readyToPlay)
        {
            playBand.FlashFirst();
        }
        IsAutoPlay = false;
    }
    private void PlayLastFrame()
    {
        if (readyToPlay)
        {
            playBand.FlashLast();
        }
        IsAutoPlay = false;
    }
    private void PlayNextFrame()
    {
        if (readyToPlay)
        {
            // At the end, LoopPlay wraps to the first step; otherwise the end-of-play handling
            // runs.
            if (playBand.IsEnd)
            {
                if (Setting.LoopPlay)
                {
                    playBand.FlashFirst();
                }
                else
                {
                    OnEndNextPlay();
                }
            }
            else
            {
                playBand.StepForward();
            }
        }
        IsAutoPlay = false;
    }

    private void PlayPrevFrame()
    {
        if (readyToPlay)
        {
            // At the start, stepping back always wraps to the last step, whatever LoopPlay is set
            // to.
            if (playBand.IsStart)
            {
                playBand.FlashLast();
            }
            else
            {
                playBand.StepBackward();
            }
        }
        IsAutoPlay = false;
    }

    private void ZoomReset()
    {
        CameraView.ResetCameraFov();
    }

    private void Zoomout()
    {
        // Each zoom scales the field of view by 0.85. For example, 60 zooms in to 51 and zooms out
        // to about 70.6, and one zoom in followed by one zoom out restores it.
        CameraView.CameraFov /= 0.85f;
    }

    private void Zoomin()
    {
        CameraView.CameraFov *= 0.85f;
    }

    private void AutoPlayClicked()
    {
        IsAutoPlay = !IsAutoPlay;
        // Toggling restarts the countdown, so the first auto step comes one full stage time later.
        FreezeTime = FreezeTimeStep;
        PlayLogo.SetActive(!IsAutoPlay);
        PauseLogo.SetActive(IsAutoPlay);
    }

    private void QuitPlay()
    {
        // In the player, quitting at the last step needs no confirmation; elsewhere a top-most
        // Yes/No box must be answered Yes.
        if (isPlayer)
        {
            if (playBand.IsEnd)
            {
                Application.Quit();
                return;
            }
            var v = MessageBox.ShowTopMost("是否结束播放并且退出?", "退出", DefaultButtons.YesNo, DefaultICON.Information);
            if (v == DialogResult.Yes)
            {
                Application.Quit();
            }
        }
        else
        {// 编辑模式进入编辑器
            VisionApp.LoadEditor();
        }
    }

    /// <summary>
    /// scene 播放逻辑控制
    /// </summary>
    private void AutoPlayScenes()
    {
        // The countdown pauses while the camera is easing. With StageTime 3, each group stays 3
        // seconds after its camera move ends.
        if (FreezeTime > 0)
        {
            if (CameraView.Singleton && !CameraView.Singleton.Easing)
                FreezeTime -= Time.deltaTime;
            return;// 播放逻辑停在这里
        }// 从这里开始停止
        // The countdown is reset before stepping, so every step gets a full stage time.
        FreezeTime = FreezeTimeStep;// 还原时间
        // Auto play is not turned off at the end, so the end handling below repeats every stage
        // time while it stays on.
        if (!playBand.IsEnd)
        {// 循环一直往下运行

            playBand.StepForward();
            return;
        }
        // 最后一步
        OnEndNextPlay();
    }

    /// <summary>
    /// The end page takes priority. Otherwise play returns to the first step only when staying at
    /// the end is off and going first is on; in every other case nothing happens.
    /// </summary>
    private void OnEndNextPlay()
    {
        if (Setting.ShowEndOnPlayFinished)
        {// 3.1 显示padding
            LastPage.SetActive(true);
        }
        else
        {
            if (!Setting.StayEndWhileOnPlayFinished && Setting.GoFirstOnPlayFinished)
            {
                playBand.FlashFirst();
            }
        }
    }
    private IEnumerator WaitVisionInitFinished(Action onfinished)
    {
        // Without either launcher a one-group empty project is made so the player can still run.
        if (!ApplicationLauncherV2.HasRunLauncher && !ApplicationLauncher.HasRunLauncher)
        {
            var testBaseProject = new VisionProject();
            testBaseProject.Data = new VisionGroup[] { new VisionGroup() { ObservationPoint = new VirtualTransform(), Canvas = new Vision.Module.VisionCanvas() } };
            ProjectManagerUtility.SetProject(testBaseProject);
        }
        // LoadScene starts the async build, and the loop below waits for its callback to set
        // buildSceneFinished.
        LoadScene();
        while (!buildSceneFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        // vts is declared inside the loop, so each step's lambda captures its own group's
        // observation point. Each step focuses the camera with a 1f argument.
        this.playBand = new Band();
        for (int i = 0; i < ProjectManagerUtility.Current.Data.Length; i++)
        {
            var vts = ProjectManagerUtility.Current.Data[i].ObservationPoint;
            playBand.AddStep(() => CameraView.Singleton.FocusTo(vts, 1f));
        }
        // The camera jumps straight to the first group before the 0.85 second wait that comes
        // before the mask is hidden.
        if (ProjectManagerUtility.Current.Data.Length > 0)
            CameraView.Singleton.FocusTo(ProjectManagerUtility.Current.Data[0].ObservationPoint);//强行变换摄像机
        yield return new WaitForSeconds(0.85f);

        InitialMask?.SetActive(false);
        readyToPlay = true;
        if (StartIndex == 0)
            playBand.FlashFirst();
        else
            playBand.ZoomIndex(StartIndex);
        // 开始播放

        HandleBGM(null);
        // onfinished runs only after the starting step has been played.
        onfinished?.Invoke();
    }

    /// <summary>
    /// Background music needs a non-null BGM with a source name and base64 data. The data is
    /// decoded into memory and wrapped in LoopStream when looping. Volume is clamped to 0–1, so 1.5
    /// plays at 1.
    /// </summary>
    private void HandleBGM(VisionBGM bGM)
    {
        if (bGM == null)
            return;
        if (string.IsNullOrEmpty(bGM.SourceName))
            return;
        if (string.IsNullOrEmpty(bGM.B64Data))
            return;

        //    当循环播放处理
        player = new WaveOutEvent();
        var stream = NAudioUtility.GetWaveStream(new MemoryStream(Convert.FromBase64String(bGM.B64Data)));
        if (bGM.LoopPlay)
        {
            player.Init(new LoopStream(stream));
        }
        else
        {
            player.Init(stream);
        }

        player.Volume = Mathf.Clamp01(bGM.Volume);
        // A thread-pool task starts playback and polls every 100 ms until it stops, keeping that
        // thread busy for the whole track.
        Task.Run(() =>
        {

            player.Play();
            while (player.PlaybackState == PlaybackState.Playing)
            {
                Thread.Sleep(100);
            }
            player.Stop();
            Debug.Log("End play back ground audio");
        });

    }
    private void OnDestroy()
    {
        // The output device is released when the player object is destroyed.
        player?.Dispose();
    }

    /// <summary>
    /// 加载项目
    /// </summary>
    public void LoadScene()
    {
        // Settings load first. If there is no project, the build is skipped and only the quit
        // scheduled by LoadSceneSettings follows.
        var builder = new PlayerBuilder();
        // 处理播放设定
        LoadSceneSettings();
        // Without a project the settings have already scheduled the quit; there is nothing to build.
        if (ProjectManagerUtility.Current == null)
            return;
        builder.AsyncRestoreVisionProject(ProjectManagerUtility.Current, (finished, exitlog) =>
        {
            if (!finished)
            {// 是一定异常处理
                Debug.LogError(exitlog);
            }
            else
            {
                Debug.Log(exitlog);
            }
            // Whether or not the build succeeded, the progress window closes and
            // buildSceneFinished is set, which releases WaitVisionInitFinished.
            ProcessDebuger.Close();
            buildSceneFinished = true;
        }, (process, log) => { ProcessDebuger.Log(process, log); });
        // The skybox and sunlight are applied right after the build starts, not after it ends.
        if (ProjectManagerUtility.Current.SkyBox != null)
        {
            var mono = FindObjectOfType<Skybox>();
            if (mono)
            {
                var skyboxInfo = ProjectManagerUtility.Current.SkyBox;
                // 天空盒
                if (!string.IsNullOrEmpty(skyboxInfo.AssetsBundleData))
                {
                    var data = Convert.FromBase64String(skyboxInfo.AssetsBundleData);
                    if (data != null)
                    {
                        // Only the first Material in the bundle is used. The null-conditional call
                        // leaves the skybox unchanged when the data does not load as a bundle.
                        var materials = AssetBundle.LoadFromMemory(data)?.LoadAllAssets<Material>();
                        if (materials != null && materials.Length > 0)
                        {
                            mono.material = materials[0];
                        }
                    }
                    else
                    {
                        Debug.LogWarning("fsv file not contains data.01");
                    }
                }
                else
                {
                    Debug.LogWarning("fsv file not contains data.02");
                }
            }
            else
            {
                Debug.LogWarning("player not found skybox component.");
            }
        }
        // 模拟光源 
        if (ProjectManagerUtility.Current.Sunlight != null)
        {
            VisionApp.Editor.SetSunlight(ProjectManagerUtility.Current.Sunlight);
        }
    }

    /// <summary>
    /// With no project, this method logs an error, shows a tip and schedules QuitPlay 3.25 seconds
    /// later.
    /// </summary>
    private void LoadSceneSettings()
    {
        var proj = ProjectManagerUtility.Current;
        if (proj == null)
        {
            var o = $"unable to initialize display setting cause 'project' is not ready.";
            Debug.LogError(o);
            VisionTipsText.ShowTip(o, 3f, 0.25f, default(Vector2));
            CoroutineHelper.DoInLater(() => { QuitPlay(); }, 0.25f + 3f);
            return;
        }
        Setting = proj.DisplaySetting;

        // Setting refers to the project's own display setting object, so the clamp writes into it.
        // For example, 0 becomes 0.1 and 10000 becomes 6000.
        Setting.StageTime = Mathf.Clamp(Setting.StageTime, 0.1f, 6000);
        #region  Player特性操作 
        FreezeTime = FreezeTimeStep;

        // Hiding only deactivates the slider's object; Update still writes its values.
        if (!Setting.ShowProgressBar)
        {// 不显示进度条
            Progress.gameObject.SetActive(false);
        }
        else
        {

            SliderBarg.color = Setting.ProgressBackColor;
            SliderFerg.color = Setting.ProgessColor;
        }
        #endregion
    }
}

/// <summary>
/// Sends a camera's output to the RawImage on the same object.
/// </summary>
public class CameraDisplayerBridge : MonoBehaviour
{
    public Camera rendererCamera;
    private RenderTexture tempRenderTexture;

    // Start is called before the first frame update
    void Start()
    {
        // The texture is fixed at Start as screen width by height minus 50. For example, 1920×1080
        // gives 1920×1030, and later screen resizes are not followed.
        var w = Screen.width;
        var h = Screen.height - 50;
        // 8 is the depth buffer bit count; the temporary texture is released when the bridge goes.
        tempRenderTexture = RenderTexture.GetTemporary(new RenderTextureDescriptor(w, h, RenderTextureFormat.ARGB32, 8));
        GetComponent<RawImage>().texture = tempRenderTexture; // 设定canvas 图片
        rendererCamera.targetTexture = tempRenderTexture;
    }

    /// <summary>
    /// Turns the render camera's object on or off.
    /// </summary>
    internal void SetCineCam(bool v)
    {
        rendererCamera.gameObject.SetActive(v);
    }

    private void OnDestroy()
    {
        RenderTexture.ReleaseTemporary(tempRenderTexture);
    }
}
/// <summary>
/// Holds an ordered chain of actions with a cursor; each move executes the action it lands on.
/// AddStep must be called at least once before the index, percentage and end checks, since they
/// read the nodes directly. Only ToString guards against an empty band.
/// </summary>
public class Band
{
    protected BandNode First;

    protected BandNode Current;
    protected BandNode Last;

    public int LastIndex { get { return Last.Index; } }
    public int CurrentIndex { get { return Current.Index; } }

    internal void AddStep(Action p)
    {
        // The first step becomes First, Current and Last together.
        if (Last == null)
        {
            Last = new BandNode(null, p);
            First = Current = Last;
        }
        else
        {
            // The new node is built from the old tail; First and Current are not changed.
            Last = new BandNode(Last, p);
        }
    }
    internal void ZoomIndex(int index)
    {
        if (index < 0)
        {
            FlashFirst();
        }
        else if (index > Last.Index)
        {
            FlashLast();
        }
        else
        {
            // Moving one node at a time runs every step in between. For example, going from index
            // 0 to 3 runs steps 1, 2 and 3.
            while (index < Current.Index)
            {
                StepBackward();
            }
            while (index > Current.Index)
            {
                StepForward();
            }
        }
    }
    internal void FlashFirst()
    {
        Current = First;
        Current.execute();
    }
    internal void StepForward()
    {
        if (Current.next != null)
        {
            Current = Current.next;
        }
        // At the last node there is no next node, so the current step runs again.
        Current.execute();
    }
    internal void StepBackward()
    {
        if (Current.prev != null)
        {
            Current = Current.prev;
        }
        Current.execute();
    }
    internal void FlashLast()
    {
        Current = Last;
        Current.execute();
    }

    /// <summary>
    /// 精度是个 0 - 1 之间
    /// </summary>
    public float Percentage
    {
        // The result is 1-based and divided by the step count. For example, Current index 1 with
        // Last index 3 gives 2/4 = 0.5, and the last step always gives 1.
        get { return ((Current.Index + 1) * 1f) / (Last.Index + 1); }
    }

    public bool IsEnd { get { return Current.Index == Last.Index; } }
    public bool IsStart { get { return Current.Index == First.Index; } }
    public override string ToString()
    {
        // An empty band shows "nal/nal"; otherwise the count is 1-based, for example "2/4".
        if (Current == null || Last == null)
            return "nal/nal";
        return string.Format("{0}/{1}", Current.Index + 1, Last.Index + 1);
    }
}
