/*
 * Tests the player program in-process. The constructor moves the working folder to a new temp
 * folder, clears the current project and scripts every message box to answer Yes, and Dispose
 * undoes those and deletes the folder. Each test writes project.fsv there, as a zip with a JSON
 * config entry or as plain JSON. StartPlayer adds the launcher, and when scene 1 loads,
 * PlayerScene builds the camera, roots and a VisionPlayer whose fields Fill provides. Buttons,
 * keys and the mouse are then driven through EngineLoop, and progress text, camera pose, field of
 * view and quit state are read. Two tests pass an unknown mode, one through the main arguments and
 * one through a child Host.exe.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using HinxCor.Win32;
using Ionic.Zip;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vision.Manager;
using Vision.Module;
using Xunit;

/// <summary>
/// The player program: the host's launcher object reads project.fsv from the
/// working folder, a new temp folder; the player scene, when it loads, gets what it holds: the
/// camera, the editor roots and the player with its buttons.
/// </summary>
public class PlayerTests : IDisposable
{
    /// <summary>
    /// Dispose switches back to this folder before deleting the temp one.
    /// </summary>
    readonly string cwd = Environment.CurrentDirectory;
    /// <summary>
    /// Set by PlayerScene when the player scene loads. StartPlayer's wait treats null as not ready
    /// through Unity's bool conversion.
    /// </summary>
    VisionPlayer player;

    public PlayerTests()
    {
        EngineLoop.Reset();
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        ProjectManagerUtility.SetProject(null);
        // Every message box answers Yes unless a test replaces TestAnswer.
        MessageBox.TestAnswer = (text, caption, buttons) => DialogResult.Yes;
    }

    public void Dispose()
    {
        MessageBox.TestAnswer = null;
        // isPlayer is static, so it is reset for the next test.
        VisionPlayer.isPlayer = false;
        string dir = Environment.CurrentDirectory;
        Environment.CurrentDirectory = cwd;
        Directory.Delete(dir, true);
    }


    static VisionProject Project(Action<VisionDisplaySetting> setting = null)
    {
        var project = new VisionProject { Data = new VisionGroup[3] };
        for (int i = 0; i < 3; i++)
        {
            // Page i sits at (10i, 0, 0) with yaw 30i, so page 2 is expected at (10, 0, 0) and 30
            // degrees.
            var point = new VirtualTransform { Position = new Vector3(10 * i, 0, 0), Rotation = Quaternion.Euler(0, 30 * i, 0) };
            project.Data[i] = new VisionGroup { Canvas = new VisionCanvas(), ObservationPoint = point };
        }
        // The author name the about panel is expected to show.
        project.Author.Name = "Ann";
        // Lets a test change display settings, such as looping or stage time, before the file is
        // written.
        setting?.Invoke(project.DisplaySetting);
        return project;
    }

    static void WriteZip(VisionProject project, string ground = null)
    {
        using (var zip = new ZipFile())
        {
            // The project's JSON goes under ____config. Optional ground text goes under
            // ____ground, and the first test expects it to set the ground renderer's material
            // name.
            zip.AddEntry("____config", VisionHelper.ToJson(project), Encoding.UTF8);
            if (ground != null)
                zip.AddEntry("____ground", ground, Encoding.UTF8);
            zip.Save("project.fsv");
        }
    }

    static T Fill<T>(T target) where T : Component
    {
        // Only fields declared on T itself are filled. Each gets a new GameObject with a
        // RectTransform, named after the field: GameObject fields take the object, Component
        // fields a new component of the field's type, and other fields stay untouched.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            var go = new GameObject(f.Name);
            go.AddComponent<RectTransform>();
            if (f.FieldType == typeof(GameObject))
                f.SetValue(target, go);
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
                f.SetValue(target, go.AddComponent(f.FieldType));
        }
        return target;
    }

    void PlayerScene(Scene scene, LoadSceneMode mode)
    {
        // Runs on every scene load but acts only on build index 1.
        if (scene.buildIndex != 1)
            return;
        new GameObject("2d root") { tag = "2d" };
        new GameObject("3d root") { tag = "3d" };
        var cam = new GameObject("camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraView>();
        var go = new GameObject("player");
        // The player is built inactive so Fill can wire its fields before activation runs its
        // setup.
        go.SetActive(false);
        player = Fill(go.AddComponent<VisionPlayer>());
        // AutoPlay's object also needs a CanvasGroup, which Fill does not add.
        player.AutoPlay.gameObject.AddComponent<CanvasGroup>();
        // The about panel's own fields are filled too, and it starts switched off.
        Fill(player.AboutPanel).SetOff();
        // Placed at screen point (500, 500). The autoplay test presses at (520, 480), close to it.
        player.HoverPlay.transform.position = new Vector3(500, 500, 0);
        go.SetActive(true);
    }

    void StartPlayer()
    {
        // Each start stands for a new process, whose font table does not hold the default yet.
        var fonts = (System.Collections.IDictionary)typeof(FontManager).GetField("Fonts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        fonts.Remove(FontManager.DefaultFontName);
        SceneManager.sceneLoaded += PlayerScene;
        new GameObject("launcher").AddComponent<ApplicationLauncher>();
        // Ready once the player exists and has hidden its initial mask, then one more frame runs.
        FrameRunner.Until(() => player && !player.InitialMask.activeSelf);
        EngineLoop.RunFrame();
    }

    void Frames(int n, Action click = null)
    {
        // The click runs first, then n frames, so timed effects such as camera moves can finish.
        click?.Invoke();
        EngineLoop.RunFrames(n);
    }

    [Fact]
    public void PlayerReadsAZipThenAStringProjectFileAndLoadsThePlayerScene()
    {
        VisionProject project = Project();
        WriteZip(project, "AssetBundle ground\nMaterial Grass");
        StartPlayer();
        // The loaded project keeps the canvas uids written to the file, which shows the file was
        // read rather than a new project made.
        Assert.Equal(project.Data[2].Canvas.uid, ProjectManagerUtility.Current.Data[2].Canvas.uid);
        Assert.Equal("Grass", VisionApp.Editor.Data.GroundMeshRenderer.material.name);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(ApplicationState.Play, VisionApp.AppState);
        // One MonoVisionCanvas per page.
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<MonoVisionCanvas>().Length);

        // Resetting the engine and clearing player and project stand for a fresh start. The second
        // start reads the file as plain JSON.
        EngineLoop.Reset();
        player = null;
        ProjectManagerUtility.SetProject(null);
        File.WriteAllText("project.fsv", VisionHelper.ToJson(project));
        StartPlayer();
        Assert.Equal(project.Data[1].Canvas.uid, ProjectManagerUtility.Current.Data[1].Canvas.uid);
        Assert.Equal("1/3", player.ProgressText.text);

        // A project with no pages is built too, and the mask goes.
        EngineLoop.Reset();
        player = null;
        WriteZip(new VisionProject { Data = new VisionGroup[0] });
        StartPlayer();
    }

    static void Esc()
    {
        EngineLoop.SetKey(KeyCode.Escape, true);
        EngineLoop.RunFrame();
        EngineLoop.SetKey(KeyCode.Escape, false);
        EngineLoop.RunFrame();
    }

    [Fact]
    public void PlayerStepsWrapsZoomsFillsTheBarShowsTheAuthorAndEscAsksToQuit()
    {
        WriteZip(Project());
        StartPlayer();
        Transform cam = CameraView.Singleton.transform;
        // 70 frames give the camera time to reach page 2's viewpoint at (10, 0, 0) with yaw 30.
        Frames(70, player.PlayNext.onClick.Invoke);
        Assert.Equal("2/3", player.ProgressText.text);
        Assert.True(new Vector3(10, 0, 0) == cam.position);
        Assert.Equal(30, cam.localEulerAngles.y, 2);
        Frames(1, player.PlayPrev.onClick.Invoke);
        Assert.Equal("1/3", player.ProgressText.text);
        // Looping is not switched off here, so Prev on page 1 wraps to 3 and Next on page 3 wraps
        // to 1.
        Frames(1, player.PlayPrev.onClick.Invoke);
        Assert.Equal("3/3", player.ProgressText.text);
        Frames(1, player.PlayNext.onClick.Invoke);
        Assert.Equal("1/3", player.ProgressText.text);
        // PlayLast goes to page 3 and fills the progress bar to 1.
        Frames(100, player.PlayLast.onClick.Invoke);
        Assert.Equal("3/3", player.ProgressText.text);
        Assert.Equal(1, player.Progress.value, 2);
        Frames(1, player.PlayFirst.onClick.Invoke);
        Assert.Equal("1/3", player.ProgressText.text);

        // zoomin narrows the field of view from 60 to 51, zoomout brings it back to 60, and
        // zoomreset restores 60 after a zoom in.
        Frames(1, player.zoomin.onClick.Invoke);
        Assert.Equal(51, CameraView.CameraFov, 3);
        Frames(1, player.zoomout.onClick.Invoke);
        Assert.Equal(60, CameraView.CameraFov, 3);
        Frames(1, player.zoomin.onClick.Invoke);
        Frames(1, player.zoomreset.onClick.Invoke);
        Assert.Equal(60, CameraView.CameraFov, 3);

        Frames(3, player.ShowAbout.onClick.Invoke);
        Assert.True(player.AboutPanel.IsOn);
        // The author text sits in a non-public field of the about panel, so reflection reads it.
        Assert.Equal("Ann", ((UnityEngine.UI.Text)typeof(AuthorAboutPanel).GetField("author", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player.AboutPanel)).text);
        Frames(1, player.ShowAbout.onClick.Invoke);
        Assert.False(player.AboutPanel.IsOn);

        // Esc asks before the player quits, and the quit asks nothing more; at the end it quits at once.
        var asked = new System.Collections.Generic.List<string>();
        // The first question is refused and later ones are accepted, so the first Esc leaves the
        // player running and the second quits.
        MessageBox.TestAnswer = (text, caption, buttons) => { asked.Add(text); return asked.Count == 1 ? DialogResult.No : DialogResult.Yes; };
        Esc();
        Assert.False(EngineLoop.HasQuit);
        Esc();
        Assert.True(EngineLoop.HasQuit);
        EngineLoop.Reset();
        StartPlayer();
        Frames(1, player.PlayLast.onClick.Invoke);
        Esc();
        Assert.True(EngineLoop.HasQuit);
        // Only two entries in all means the third Esc, on the last page, asked nothing.
        Assert.Equal(new[] { "是否结束播放并且退出?", "是否结束播放并且退出?" }, asked);
    }

    [Fact]
    public void WithoutLoopingTheEndShowsTheLastPageOrGoesBackToTheFirst()
    {
        WriteZip(Project(s => s.LoopPlay = false));
        StartPlayer();
        Frames(1, player.PlayLast.onClick.Invoke);
        // With looping off, Next on the last page shows LastPage and stays at 3/3.
        Frames(1, player.PlayNext.onClick.Invoke);
        Assert.True(player.LastPage.activeSelf);
        Assert.Equal("3/3", player.ProgressText.text);

        player.Setting.ShowEndOnPlayFinished = false;
        // With the end page off and GoFirstOnPlayFinished on, Next on the last page returns to
        // page 1.
        player.Setting.GoFirstOnPlayFinished = true;
        Frames(1, player.PlayNext.onClick.Invoke);
        Assert.Equal("1/3", player.ProgressText.text);
    }

    [Fact]
    public void AutoplayHoldsEachViewpointForTheClampedStageTimeAfterTheCameraArrives()
    {
        // A StageTime of 0 is expected to be clamped up to 0.1, as the last assertion shows.
        WriteZip(Project(s => s.StageTime = 0));
        StartPlayer();
        // A click at (520, 480), near HoverPlay, starts autoplay and shows the pause logo.
        EngineLoop.SetMousePosition(new Vector3(520, 480, 0));
        EngineLoop.SetMouseButton(0, true);
        Frames(1);
        EngineLoop.SetMouseButton(0, false);
        Assert.True(player.IsAutoPlay);
        Assert.True(player.PauseLogo.activeSelf);
        // After 55 frames page 1 still holds. By 70 frames in all, the player has moved on to page
        // 2.
        Frames(55);
        Assert.Equal("1/3", player.ProgressText.text);
        Frames(15);
        Assert.Equal("2/3", player.ProgressText.text);
        Assert.Equal(0.1f, player.Setting.StageTime);
    }

    [Fact]
    public void AnUnknownModeQuitsWithMinus23()
    {
        var original = Environment.GetCommandLineArgs();
        WriteZip(Project());
        // The arguments become a program name and mode=bogus, and the originals saved above are
        // set back in finally.
        StartupTests.mono_runtime_set_main_args(2, new[] { "Vision.exe", "mode=bogus" });
        try
        {
            var fonts = (System.Collections.IDictionary)typeof(FontManager).GetField("Fonts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            fonts.Remove(FontManager.DefaultFontName);
            new GameObject("launcher").AddComponent<ApplicationLauncher>();
            // The unknown mode is expected to end the run with exit code -23.
            Assert.Equal(-23, EngineLoop.RunUntilQuit(600));
        }
        finally
        {
            StartupTests.mono_runtime_set_main_args(original.Length, original);
        }
    }

    /// <summary>
    /// The host run as the player in a child process with no display, where a message box logs
    /// its question and gets no answer: the unknown mode's quit (-23) asks first and is refused,
    /// then the unreadable file is reported and the player ends its own process.
    /// </summary>
    [Fact]
    public void UnknownModeAsksToQuitAndAnUnreadableFileIsReportedAndEndsThePlayer()
    {
        // Text that is neither a zip nor a project's JSON.
        File.WriteAllText("project.fsv", "not a project");
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Host.exe") + "\" player mode=bogus")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Environment.CurrentDirectory,
        };
        // DISPLAY is removed only from the child's environment.
        info.EnvironmentVariables.Remove("DISPLAY");
        using (var host = Process.Start(info))
        {
            // Both streams are read asynchronously before waiting, so a full pipe cannot stall the
            // child while the test waits for it to exit.
            var output = host.StandardOutput.ReadToEndAsync();
            var errors = host.StandardError.ReadToEndAsync();
            bool ended = host.WaitForExit(60000);
            // A child still running after 60 s is killed, and the combined log becomes the failure
            // message.
            if (!ended)
                host.Kill();
            string log = output.Result + errors.Result;
            Assert.True(ended, log);
            Assert.Contains("not an rule-compliant parameters", log);
            Assert.Contains("退出程序: 是否退出程序", log);
            Assert.Contains("文件损坏: 无法正常读取文件", log);
            // The config-read message must be absent, since the file could not be read.
            Assert.DoesNotContain("Has Read config", log);
        }
    }
}
