/*
 * Unit tests for small library types and helpers. Each builds its objects directly and calls them,
 * and the constructor resets the engine loop because xUnit makes a new instance for every test.
 * The cases cover a table that creates values on read, a frame-timed TimeLine, Task state mapping,
 * and a looping NAudio wave stream. They also cover a property sheet's draw order and layout, the
 * main-camera lookup, Global's query string and log, and two exporters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NAudio.Wave;
using UnityEngine;
using Vision.Manager.Compile;
using Vision.Module;
using Xunit;

/// <summary>
/// The library pieces and small helpers.
/// </summary>
public class LibraryTests
{
    /// <summary>
    /// Minimal IProperty row. Only Height feeds the layout, and Location is written back by the
    /// panel sample's Draw.
    /// </summary>
    class Row : IProperty
    {
        public int Height { get; set; }
        public int Location { get; set; }
        public string PropertyType => "row";
        public void Create(RectTransform parent) { }
    }

    public LibraryTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void LuaTableCreatesOnRead()
    {
        var table = new LuaTable<List<int>>();
        // Reading a missing key creates the List, so Add works on table[3] with no setup. Add on
        // the key the read has just created is then expected to throw ArgumentException.
        table[3].Add(1);
        Assert.Single(table[3]);
        Assert.Throws<ArgumentException>(() => table.Add(3, null));
    }

    [Fact]
    public void TimeLineRunsEachFrameInOrderThenFinishes()
    {
        // At 100 frames per second a frame lasts 10 ms. The run holds actions at frames 0 and 2
        // and must take at least 25 ms before done is signalled. Actions sharing a frame run in
        // the order added, 2 before 22.
        var line = new TimeLine { FramePerSecond = 100 };
        var seen = new List<int>();
        line[0].Add(() => seen.Add(0));
        line[2].Add(() => seen.Add(2));
        line[2].Add(() => seen.Add(22));
        var done = new ManualResetEventSlim();
        var started = DateTime.Now;
        line.Run(done.Set);
        Assert.True(done.Wait(5000));
        Assert.Equal(new[] { 0, 2, 22 }, seen);
        Assert.True((DateTime.Now - started).TotalMilliseconds >= 25);
    }

    [Fact]
    public void TaskStatesFollowTheTask()
    {
        // A null Task maps to Null instead of throwing, which works because State is an extension
        // method.
        Assert.Equal(TaskState.Null, ((Task)null).State());
        var gate = new TaskCompletionSource<int>();
        // A task whose source has not completed is Continue, and IsDone is false for it.
        Assert.Equal(TaskState.Continue, gate.Task.State());
        Assert.False(gate.Task.IsDone());
        gate.SetException(new Exception());
        Assert.Equal(TaskState.Faulted, gate.Task.State());
        Assert.Equal(TaskState.Completed, Task.FromResult(1).State());
        Assert.Equal(TaskState.Canceled, Task.FromCanceled(new CancellationToken(true)).State());
    }

    [Fact]
    public void LoopStreamLoopsAndStopsOnAnEmptySource()
    {
        // 8000 Hz, 8-bit mono is one byte per sample, so the 100-byte source holds 100 samples.
        var format = new WaveFormat(8000, 8, 1);
        var loop = new LoopStream(new RawSourceWaveStream(new MemoryStream(new byte[100]), format));
        // With looping on, the 250-byte read is filled by wrapping: 100 + 100 + 50. After looping
        // is switched off, the next read returns the 50 bytes left before the end. An empty source
        // returns 0.
        Assert.Equal(250, loop.Read(new byte[250], 0, 250));
        loop.EnableLooping = false;
        Assert.Equal(50, loop.Read(new byte[250], 0, 250));
        var empty = new LoopStream(new RawSourceWaveStream(new MemoryStream(new byte[0]), format));
        Assert.Equal(0, empty.Read(new byte[10], 0, 10));
    }

    [Fact]
    public void PropertySheetDrawsEveryRowAndLaysOutDownwards()
    {
        var panel = new PropertiesPanel { new Row { Height = 25 }, new Row { Height = 10 }, new Row { Height = 4 } };
        // DrawNext hands out each row once in order, then null.
        Assert.Same(panel[0], panel.DrawNext());
        Assert.Same(panel[1], panel.DrawNext());
        Assert.Same(panel[2], panel.DrawNext());
        Assert.Null(panel.DrawNext());

        var sample = new PropertiesPanelSample { position = 100 };
        // Draw and virtualPanel are reached by reflection. The expected values match each row
        // taking its Height off position and sitting at the new position plus half its Height:
        // 100-25=75 and 75+12=87; 75-10=65 and 65+5=70; 65-4=61 and 61+2=63. Position ends at 61.
        typeof(PropertiesPanelSample).GetField("virtualPanel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sample, panel);
        typeof(PropertiesPanelSample).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sample, null);
        Assert.Equal(new[] { 87, 70, 63 }, new[] { panel[0].Location, panel[1].Location, panel[2].Location });
        Assert.Equal(61, sample.position);
    }

    [Fact]
    public void MainCameraIsFoundByNameOrFallsBack()
    {
        // With no GameObject named Main Camera, Get returns a default pose at (0, 10, -15). Once
        // one exists, its transform's position is returned.
        var fallback = GetMainCameraTransform.Get();
        Assert.Equal(new Vector3(0, 10, -15), fallback.Position);
        var cam = new GameObject("Main Camera").AddComponent<Camera>();
        cam.transform.position = new Vector3(1, 2, 3);
        Assert.Equal(new Vector3(1, 2, 3), GetMainCameraTransform.Get().Position);
    }

    [Fact]
    public void GlobalBuildsTheTemplateQueryAndLogsToTheConsole()
    {
        Assert.EndsWith("?catid=1&version=2&page=3&pagesize=4", Global.GetTemplateDetail(1, 2, 3, 4));
        // The optional search term is appended after pagesize.
        Assert.EndsWith("&pagesize=4&search=sky", Global.GetTemplateDetail(1, 2, 3, 4, "sky"));
        Global.Log.Error("broken");
        // An error logged through Global.Log is expected among the reporter console's lines as an
        // Error entry.
        Assert.Contains(new KeyValuePair<LogType, string>(LogType.Error, "broken"), Vision.Reporter.VisionReporterUtility.Console.Lines);
    }

    [Fact]
    public void ExportReportsNotYet()
    {
        var output = new Exeoutputor();
        var said = "";
        var process = new VisionCompileProcessEvent();
        // The handler joins the result and the text, so the expected string is that concatenation,
        // reported before AsyncOutputExe returns.
        process.AddListener((result, text) => said = result + text);
        output.AsyncOutputExe(process);
        Assert.Equal("错误还没有", said);
        string error;
        // The synchronous export returns false and gives its reason through error.
        Assert.False(output.OutputExe("a.exe", out error));
    }

    [Fact]
    public void RuntimeTypeModelWritesNothing()
    {
        var model = new RTSLTypeModel();
        var stream = new MemoryStream();
        // Serializing any object writes zero bytes to the stream.
        model.Serialize(stream, new object());
        Assert.Equal(0, stream.Length);
    }
}
