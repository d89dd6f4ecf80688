/*
 * Starts WebStandIn.exe under mono on a free loopback port, waits for its first output line, then
 * points WebRequest.DefaultWebProxy at that port; Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// Starts the web stand-in on a free port and sends this process's web requests to it as a proxy.
/// </summary>
public class WebStandInFixture : IDisposable
{
    public readonly int Port = FreePort();
    readonly Process server;

    public WebStandInFixture()
    {
        var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebStandIn.exe");
        var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + Port) { UseShellExecute = false, RedirectStandardOutput = true };
        server = Process.Start(info);
        // Blocks until the child writes one line; the text is discarded, so it only signals
        // readiness.
        server.StandardOutput.ReadLine();
        UseProxy(Port);
    }

    public static void UseProxy(int port)
    {
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        // Binding to port 0 lets the OS choose a free port, read back from LocalEndpoint.
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Dispose()
    {
        server.Kill();
        // Waits so the child has ended before Dispose returns.
        server.WaitForExit();
    }
}

/// <summary>
/// xUnit shares one fixture across every class marked [Collection("web")].
/// </summary>
[CollectionDefinition("web")]
public class WebCollection : ICollectionFixture<WebStandInFixture>
{
}
