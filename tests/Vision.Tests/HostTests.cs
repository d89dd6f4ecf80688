using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The example host started as its users start it: a child process in a folder of its own,
/// reaching the web stand-in through http_proxy.
/// </summary>
[Collection("web")]
public class HostTests : IDisposable
{
    readonly WebStandInFixture web;
    readonly string folder = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));

    public HostTests(WebStandInFixture web)
    {
        this.web = web;
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    Process Start(string args)
    {
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Host.exe") + "\" " + args)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = args == "",
            WorkingDirectory = folder,
        };
        info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + web.Port;
        return Process.Start(info);
    }

    [Fact]
    public async Task TheEditorReachesTheHomePageAndItsQuittingEndsTheProcess()
    {
        using (var host = Start("mode=high"))
        {
            string seen = "";
            var line = host.StandardOutput.ReadLineAsync();
            while (!seen.Contains("Upgrade window: 3.1.0") && await Task.WhenAny(line, Task.Delay(60000)) == line && line.Result != null)
            {
                seen += line.Result + "\n";
                line = host.StandardOutput.ReadLineAsync();
            }
            host.Kill();
            host.WaitForExit();
            Assert.Contains("欢迎使用魅演3D", seen);
            Assert.Contains("Upgrade window: 3.1.0", seen);
        }

        // With no mode the launcher quits at once, and its quitting handler ends the process
        // before the host could return the exit code.
        using (var host = Start(""))
        {
            Assert.True(host.WaitForExit(30000));
            Assert.Contains("quality not found", host.StandardError.ReadToEnd());
            Assert.NotEqual(-22 & 0xFF, host.ExitCode);
        }
    }
}
