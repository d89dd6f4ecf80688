// Stands in for the Unity player's start: it loads the first scene, which holds only the
// launcher's object with the objects its serialized fields name, and runs frames until the program
// quits. The launcher reads the command line itself.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        EngineLoop.Reset();
        var launcher = new GameObject("Launcher");
        // Unity fills serialized fields before Awake, so the object wakes once they are set.
        launcher.SetActive(false);
        if (Array.IndexOf(args, "player") >= 0)
        {
            launcher.AddComponent<ApplicationLauncher>();
        }
        else
        {
            var editor = launcher.AddComponent<ApplicationLauncherV2>();
            SetField(editor, "ConsoleText", Child(launcher, "ConsoleText").AddComponent<Text>());
            SetField(editor, "BuildInAsset", Child(launcher, "BuildInAsset").AddComponent<BuildinAssets>());
            SetField(editor, "remider", Child(launcher, "Reminder"));
        }
        launcher.SetActive(true);
        // As Unity does, a frame takes at least 1/targetFrameRate s (60 frames a second without one).
        var clock = Stopwatch.StartNew();
        int code;
        do
        {
            code = EngineLoop.RunUntilQuit(1);
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            Thread.Sleep(Math.Max(0, (int)(1000.0 / rate - clock.Elapsed.TotalMilliseconds)));
            clock.Restart();
        }
        while (!EngineLoop.HasQuit);
        return code;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static void SetField(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
