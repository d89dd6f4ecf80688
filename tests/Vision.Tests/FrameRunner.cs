using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the engine's frames until a test's condition holds; it fails after 20 s.
/// </summary>
static class FrameRunner
{
    public static void Until(Func<bool> done)
    {
        var end = DateTime.Now.AddSeconds(20);
        while (!done())
        {
            Assert.True(DateTime.Now < end, "timed out");
            EngineLoop.RunFrame();
            Thread.Sleep(2);
        }
    }
}
