/*
 * Starts ApplicationLauncherV2 on a GameObject with chosen command-line arguments, then runs
 * frames until it reaches the home page, quits or changes scene. A companion server from the help
 * assembly, started once per test object, puts every string the launcher sends into a shared
 * queue, which Heard reads in order. Fresh returns the launcher, database and font statics to a
 * first start and routes message boxes to a recorder. Dispose restores the real arguments, closes
 * both launcher channels and the companion, and waits until their ports can be bound again so that
 * the next start can open them.
 */
extern alias help;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using HinxCor.Win32;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vision.Manager;
using Vision.Module;
using Xunit;

/// <summary>
/// The editor's start, quit rules and scene navigation. The launcher reads the
/// command line itself, so a test sets the runtime's own arguments first. Quitting kills the
/// process by design, so the launcher's quitting handler is taken off here.
/// </summary>
[Collection("web")]
public class StartupTests : IDisposable
{
    /// <summary>
    /// Mono's embedding call that sets the runtime's main arguments. Launch and Dispose use it to
    /// set and then restore what Environment.GetCommandLineArgs returns.
    /// </summary>
    [DllImport("__Internal")]
    internal static extern int mono_runtime_set_main_args(int argc, string[] argv);

    /// <summary>
    /// Read once when the class loads, before any test changes the arguments, so that Dispose can
    /// put them back.
    /// </summary>
    static readonly string[] original = Environment.GetCommandLineArgs();
    /// <summary>
    /// Static so that the nested Recorder, which holds no test reference, can add to it. The
    /// blocking queue lets Heard wait for strings to arrive.
    /// </summary>
    static readonly BlockingCollection<string> heard = new BlockingCollection<string>();
    help::SZMQ_C2S companion;
    /// <summary>
    /// Includes both Static and Instance, so one value serves for private static fields such as
    /// _quitWithoutRequest and private instance fields such as ConsoleText.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    readonly List<string> logs = new List<string>();
    readonly List<string> asked = new List<string>();

    class Recorder : help::IStringHandler
    {
        /// <summary>
        /// Queues every string the companion receives and returns true for each one.
        /// </summary>
        public bool HandleString(string txt) { heard.Add(txt); return true; }
    }

    public StartupTests(WebStandInFixture web)
    {
        Fresh();
    }

    // What a new process would have: an empty scene, no quit asked, no database or fonts yet.
    void Fresh()
    {
        EngineLoop.Reset();
        // Statics outlive a single test, so this flag and LocalVerify are put back to false for
        // every start.
        typeof(ApplicationLauncherV2).GetField("_quitWithoutRequest", Hidden).SetValue(null, false);
        typeof(tDB).GetProperty("LocalVerify").SetValue(null, false);
        ((System.Collections.IDictionary)typeof(FontManager).GetField("Fonts", Hidden).GetValue(null)).Clear();
        logs.Clear();
        Application.logMessageReceived += (text, stack, type) => logs.Add(text);
        // Unless a test says otherwise, every message box is recorded and answered with Cancel.
        MessageBox.TestAnswer = (text, caption, buttons) => { asked.Add(text); return DialogResult.Cancel; };
    }

    public void Dispose()
    {
        MessageBox.TestAnswer = null;
        mono_runtime_set_main_args(original.Length, original);
        // The program never closes its channels (its process ends); later starts need the
        // endpoints. The editor's side closes first, so no endpoint's port is left waiting.
        foreach (var name in new[] { "sc", "cs" })
        {
            var channel = typeof(ApplicationLauncherV2).GetField(name, Hidden);
            Close(channel.GetValue(null));
            channel.SetValue(null, null);
        }
        Close(companion);
        companion = null;
        WaitForFreeEndpoints();
    }

    // Closed sockets let their ports go on NetMQ's own thread; the next start needs them free.
    internal static void WaitForFreeEndpoints()
    {
        foreach (var name in new[] { SZMQ_C2S.Name, SZMQ_S2C.Name })
        {
            // The port is taken from the channel's address string.
            var port = new Uri(SZMQ_C2S.Address(name)).Port;
            // Retries every 50 ms, and binding succeeds once the port is free. After 10 s the
            // filter turns false and the SocketException reaches the test.
            for (var end = DateTime.Now.AddSeconds(10); ; System.Threading.Thread.Sleep(50))
            {
                try
                {
                    // Disposing the probe straight away releases the port again before the
                    // launcher needs it.
                    using (var probe = new System.Net.Sockets.Socket(System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
                        probe.Bind(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, port));
                    break;
                }
                catch (System.Net.Sockets.SocketException) when (DateTime.Now < end)
                {
                }
            }
        }
    }

    internal static void Close(object channel)
    {
        // Reads the channel's private poller. A null channel, or a poller that is not disposable,
        // is left alone.
        var poller = channel?.GetType().GetField("poller", Hidden).GetValue(channel) as IDisposable;
        if (poller == null)
            return;
        // The socket list is copied out before the poller is disposed, and each socket is disposed
        // after the poller.
        var sockets = ((System.Collections.IEnumerable)poller.GetType().GetField("m_sockets", Hidden).GetValue(poller)).Cast<IDisposable>().ToArray();
        poller.Dispose();
        foreach (var socket in sockets)
            socket.Dispose();
    }

    static ApplicationLauncherV2 Launch(params string[] args)
    {
        // The first argument is the program's path, so the count is one more than the test's
        // arguments: Launch("mode=high") sets Vision.exe and mode=high, a count of 2.
        mono_runtime_set_main_args(args.Length + 1, new[] { "Vision.exe" }.Concat(args).ToArray());
        var go = new GameObject("Launcher");
        // The object stays inactive while the console Text and the reminder are attached, so the
        // launcher finds them when it starts.
        go.SetActive(false);
        var launcher = go.AddComponent<ApplicationLauncherV2>();
        var console = new GameObject("ConsoleText");
        console.transform.SetParent(go.transform);
        typeof(ApplicationLauncherV2).GetField("ConsoleText", Hidden).SetValue(launcher, console.AddComponent<Text>());
        launcher.remider = new GameObject("Reminder");
        go.SetActive(true);
        // Removes the quitting handler the launcher added when it started. Delegates match by
        // target and method, so a new delegate to the same instance method removes it.
        Application.quitting -= (Action)Delegate.CreateDelegate(typeof(Action), launcher, typeof(ApplicationLauncherV2).GetMethod("Application_quitting", Hidden));
        return launcher;
    }

    void Frames(Func<bool> until, int seconds = 60)
    {
        for (var end = DateTime.Now.AddSeconds(seconds); !until() && DateTime.Now < end;)
            EngineLoop.RunFrame();
        // Checks once more after the loop so that a timeout fails with the last 12 log lines. With
        // fewer than 12 lines, Skip with a negative count keeps them all.
        Assert.True(until(), "not reached in time: " + string.Join(" | ", logs.Skip(logs.Count - 12)));
    }

    void Companion()
    {
        // There is one server per test object, so a second start within the same test reuses it.
        if (companion != null)
            return;
        var server = new help::SZMQ_C2S();
        // A run just before may leave the endpoint's port waiting to close for up to a minute.
        for (var end = DateTime.Now.AddSeconds(90); ; System.Threading.Thread.Sleep(2000))
        {
            // Retries every 2 s for up to 90 s, after which the SocketException reaches the test.
            try { server.StartServer(); break; }
            catch (System.Net.Sockets.SocketException) when (DateTime.Now < end) { }
        }
        server.RegHandle(new Recorder());
        companion = server;
    }

    List<string> Heard(string last)
    {
        var got = new List<string>();
        string item;
        // Waits up to 10 s for each string and stops at last or at the first wait that times out,
        // returning whatever has arrived so far.
        while (heard.TryTake(out item, 10000))
        {
            got.Add(item);
            if (item == last)
                break;
        }
        return got;
    }

    // Starts the editor with mode=high, runs it to the home page and 3 s on.
    ApplicationLauncherV2 StartToHome()
    {
        Companion();
        var launcher = Launch("mode=high");
        Frames(() => VisionApp.AppState == ApplicationState.TmpManage);
        // Time.time is game time from the frame loop. The home page must last 3 s of it and remote
        // resources must be ready, and then frames run for two more real seconds.
        float home = Time.time;
        Frames(() => Time.time > home + 3 && RemoteResourceManager.Ready);
        for (var end = DateTime.Now.AddSeconds(2); DateTime.Now < end;)
            EngineLoop.RunFrame();
        return launcher;
    }

    [Fact]
    public void HighModeStartReachesTheHomePageWithItsFontsThePromotionOnceADayAndTheUpgradeOnce()
    {
        const string font = "AVeryLongFontFileNameThatTheLogLineCuts";
        // Deleting the database and the grass ground makes this a first start, and the ground file
        // is later checked to have come back.
        File.Delete(tDB.File);
        File.Delete(Path.Combine(LocalResourceManager.Folder, "ground-grass"));
        Directory.CreateDirectory(VisionFontCollection.Folder);
        // Copies a real font under a 39-character name, so "font " plus the name makes 44
        // characters.
        File.Copy("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(VisionFontCollection.Folder, font + ".ttf"), true);
        // Drops strings left from earlier tests so that Heard sees only this start.
        while (heard.TryTake(out _)) { }
        // This test answers Yes to every question.
        MessageBox.TestAnswer = (text, caption, buttons) => { asked.Add(text); return DialogResult.Yes; };

        StartToHome();
        var got = Heard("killsu|0");
        // The companion hears hello first, and killsu|0 is the last string it hears.
        Assert.Equal("hello", got[0]);
        Assert.Contains("log_01|Ready to startup..", got);
        // Cut to 40 characters, the log line keeps "font AVeryLongFontFileNameThatTheLogLine" and
        // then adds "...".
        Assert.Contains("log_01|" + ("font " + font).Remove(40) + "...", got);
        Assert.Equal("killsu|0", got.Last());
        // Scene 1 is the home page, and high mode sets 120 frames per second.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(120, Application.targetFrameRate);
        // The file name maps to the family name read from the font, DejaVu Sans.
        Assert.Equal("DejaVu Sans", FontManager.FontNamesOverride[font]);
        Assert.Contains(FontManager.GetENFonts(), f => f.FontName == font);
        Assert.True(File.Exists(Path.Combine(LocalResourceManager.Folder, "ground-grass")));
        // In this first start, the promotion page and the upgrade window each open exactly once.
        Assert.Single(logs, l => l.Contains("meiyan-promotion"));
        Assert.Single(logs, l => l.StartsWith("Upgrade window: 3.1.0"));
        // Yes opens the upgrade page and closes the window, so the tools work again.
        Assert.Equal(new[] { "发现新版本 3.1.0, 是否前往更新?" }, asked);
        Assert.Contains(logs, l => l.EndsWith(Global.UpgradeUrl));
        Assert.False(EwbManager.UpgradeWindowIsOn);

        // The same day again: the promotion page stays shut and the release is not offered again.
        Dispose();
        Fresh();
        StartToHome();
        Assert.Equal(ApplicationState.TmpManage, VisionApp.AppState);
        Assert.DoesNotContain(logs, l => l.Contains("meiyan-promotion") || l.StartsWith("Upgrade window"));
    }

    [Fact]
    public void NoModeEndsWithMinus22AndAnUnknownModeWithMinus23()
    {
        // A bare port with no mode quits with -22, and an unknown mode quits with -23.
        foreach (var run in new[] { (args: new[] { "5555" }, code: -22), (args: new[] { "mode=fast" }, code: -23) })
        {
            Fresh();
            var launcher = Launch(run.args);
            // HandleProgramArgument is called directly, and the quit is read from the loop right
            // after it.
            typeof(ApplicationLauncherV2).GetMethod("HandleProgramArgument", Hidden).Invoke(launcher, null);
            Assert.True(EngineLoop.HasQuit);
            Assert.Equal(run.code, EngineLoop.ExitCode);
        }
        // The port is the first argument after the program's path.
        Assert.Equal(5555, ApplicationLauncherV2.IPCPort);
    }

    [Fact]
    public void ChannelsThatCannotOpenGiveTheMessageAndQuitWithoutAsking()
    {
        // A server already holding the endpoint keeps the launcher's channel from opening.
        var holder = new SZMQ_C2S();
        holder.StartServer();
        try
        {
            Launch("mode=high");
            // Waits at most 10 s for the quit.
            Frames(() => EngineLoop.HasQuit, 10);
            // Exactly one message appears, the channel error, and no quit question is asked.
            Assert.Equal(new[] { "程序启动错误，无法挖掘ZMQ通道，请稍后重试" }, asked);
        }
        finally
        {
            // Closed even on failure so that the next start can open the endpoint.
            Close(holder);
        }
    }

    [Fact]
    public void QuitFollowsTheStateUnsavedChangesAndTheAnswer()
    {
        // The save dialog chooses no file.
        HinxCor.Win32.FileDialog.TestAnswer = (filter, save) => null;
        // Each case gives the state, whether there are unsaved changes, the answer, whether the
        // program quits and how many questions were asked. With no state the program quits without
        // asking, and every other case asks once.
        Quits(ApplicationState.Nil, false, DialogResult.No, true, 0);
        Quits(ApplicationState.TmpManage, false, DialogResult.Yes, true, 1);
        // In Play, answering No keeps the program running.
        Quits(ApplicationState.Play, false, DialogResult.No, false, 1);
        Quits(ApplicationState.Edit, false, DialogResult.Yes, true, 1);
        // With unsaved changes, Cancel keeps the program running and No quits without saving.
        Quits(ApplicationState.Edit, true, DialogResult.Cancel, false, 1);
        Quits(ApplicationState.Edit, true, DialogResult.No, true, 1);
        // Yes saves first; with no file chosen for the project, the program stays.
        Quits(ApplicationState.Edit, true, DialogResult.Yes, false, 1);
        HinxCor.Win32.FileDialog.TestAnswer = null;
    }

    void Quits(ApplicationState state, bool unsaved, DialogResult answer, bool quits, int questions)
    {
        Fresh();
        asked.Clear();
        Launch("mode=high");
        // The tagged roots are created before VisionEditorUtility.Initialize, as they would be in
        // the editor scene.
        new GameObject("2d root") { tag = "2d" };
        new GameObject("3d root") { tag = "3d" };
        Vision.Editor.VisionEditorUtility.Initialize();
        VisionApp.AppState = state;
        // An empty save location means that a Yes answer has to ask for a file.
        ProjectSaver.SetSaveLocation(string.Empty);
        VisionApp.History.Records.Clear();
        // A single empty record is enough to count as unsaved changes.
        if (unsaved)
            VisionApp.History.Records.Add(new List<Vision.Editor.VisionHistory.Change>());
        MessageBox.TestAnswer = (text, caption, buttons) => { asked.Add(text); return answer; };
        // With the launcher's own quitting handler removed, the loop records whether the quit went
        // through.
        Application.Quit();
        Assert.Equal(quits, EngineLoop.HasQuit);
        Assert.Equal(questions, asked.Count);
        // Cleared so that later cases and tests start with no history.
        VisionApp.History.Records.Clear();
    }

    /// <summary>
    /// Counts the open-history rows for project p at p.fsv, version 3.0.0.
    /// </summary>
    static int History()
    {
        using (var cmd = tDB.Command("SELECT COUNT(*) FROM TemplateHistory WHERE Location = @p0 AND ProjectName = @p1 AND Version = @p2", "p.fsv", "p", "3.0.0"))
            return Convert.ToInt32(cmd.ExecuteScalar());
    }

    [Fact]
    public void HomePageProjectsOpenTheEditorThroughTheLoaderAndLoadHomePageReturns()
    {
        var scenes = new List<int>();
        // Records each loaded scene, and gives the editor scene (2) the tagged roots it needs.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            scenes.Add(scene.buildIndex);
            if (scene.buildIndex == 2)
            {
                new GameObject("2d root") { tag = "2d" };
                new GameObject("3d root") { tag = "3d" };
            }
        };
        var launcher = StartToHome();
        var go = new GameObject("options");
        // The object stays inactive while the button fields are filled in through reflection.
        go.SetActive(false);
        var options = go.AddComponent<HomePageCreateProjectOptions>();
        go.AddComponent<VisionWindow>();
        var buttons = new[] { "CreateEmpty", "CreateDefault" }.Select(name =>
        {
            var button = new GameObject(name).AddComponent<Button>();
            typeof(HomePageCreateProjectOptions).GetField(name, Hidden).SetValue(options, button);
            return button;
        }).ToArray();
        go.SetActive(true);
        EngineLoop.RunFrame();
        // After one frame the options window has closed itself.
        Assert.False(go.activeSelf);

        foreach (var button in buttons)
        {
            scenes.Clear();
            logs.Clear();
            button.onClick.Invoke();
            // The empty project and the sample, which has no pages, are restored to the end.
            Frames(() => VisionApp.AppState == ApplicationState.Edit && logs.Contains("0") && !ProcessDebuger.IsOn);
            // Each project passes through the loader (4) into the editor (2).
            Assert.Equal(new[] { 4, 2 }, scenes);
            // A new project has no save location yet.
            Assert.Empty(ProjectSaver.SaveLocation);
            Assert.NotNull(ProjectManagerUtility.Current);
            launcher.LoadHomePage();
            Frames(() => VisionApp.AppState == ApplicationState.TmpManage);
        }

        // The sample keeps its own data, and a save writes it back.
        var sample = ProjectManagerUtility.Current;
        // The sample's name, position, module and location read back as they were stored.
        Assert.Equal("demo1 1 Venture1 demo1/demo1.visionproject", string.Join(" ", sample.Name, sample.Position, sample.CurrenModual, sample.Location));
        Assert.Equal("CharacterController.js", sample.Modules[0].Files[2].Name);
        Assert.Contains("\"CurrenModual\":\"Venture1\"", VisionHelper.ToJson(sample));

        // A restored project is recorded in the open history only when it has a file.
        int before = History();
        foreach (var location in new[] { "", "p.fsv" })
        {
            ProjectManagerUtility.SetProject(new VisionProject { ProjectInfo = new VisionProjectInfo { ProjectName = "p" }, Data = new[] { new VisionGroup { Canvas = new VisionCanvas() } } }, location);
            VisionApp.LoadEditor();
            Frames(() => VisionApp.AppState == ApplicationState.Edit && logs.Contains("0") && !ProcessDebuger.IsOn);
            logs.Clear();
            // location.Length / 5 is 0 for "" and 1 for "p.fsv", so only the project with a file
            // adds a history row.
            Assert.Equal(before + location.Length / 5, History());
            // Adds an image while in the editor; the check after the loop expects it to be gone.
            VisionApp.assets.AddImage(ImageAsset());
            launcher.LoadHomePage();
            Frames(() => VisionApp.AppState == ApplicationState.TmpManage);
        }
        // Leaving the editor scene cleared the assets.
        Assert.False(VisionApp.assets.HasImageCode(ImageAsset().CRC));

        // Set to 26 from outside, and one frame later the launcher has reset it to 0.
        ApplicationLauncherV2.FreeCount = 26;
        EngineLoop.RunFrame();
        Assert.Equal(0, ApplicationLauncherV2.FreeCount);
    }

    /// <summary>
    /// Decodes the base-64 bytes into a new image asset on each call. The test above compares
    /// assets by their CRC.
    /// </summary>
    static VisionManager.Assets.Image.ImageAsset ImageAsset()
    {
        VisionManager.Assets.Image.ImageAsset.TryFromData(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="), out var asset);
        return asset;
    }
}
