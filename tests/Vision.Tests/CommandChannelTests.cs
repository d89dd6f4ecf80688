/*
 * Runs the server half of the command channel, taken from the companion assembly through the help
 * alias, against the editor's client half in this process, and checks messages both ways. One
 * recorder serves as both handler kinds, so a client message shows in both lists and the reply
 * comes from the queue handler. Companions started under mono show that one alone keeps running
 * and one started while this test holds the endpoint exits. Both halves are closed at the end and
 * the endpoints are waited on.
 */
extern alias help;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

[Collection("channels")]
public class CommandChannelTests
{
    class Recorder : help::IStringHandler, help::IStringHandlerMQ
    {
        public readonly BlockingCollection<string> Got = new BlockingCollection<string>();
        public bool HandleString(string txt) { Got.Add(txt); return true; }
        /// <summary>
        /// The "re:" prefix tells the reply apart from the echoed message.
        /// </summary>
        public bool Handle(string msg, out string result) { result = "re:" + msg; Got.Add(msg); return true; }
    }

    static T Take<T>(BlockingCollection<T> from)
    {
        T item;
        // Waits up to 10 seconds for one item and fails with "nothing arrived" otherwise.
        Assert.True(from.TryTake(out item, 10000), "nothing arrived");
        return item;
    }

    static Process StartCompanion()
    {
        var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationLauncher.Help.exe");
        // The path is quoted so spaces in it survive as one argument to mono.
        var info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false };
        return Process.Start(info);
    }

    [Fact]
    public void EditorMessagesReachTheCompanionSideAndBack()
    {
        // A companion alone stays up with both channels open.
        using (var first = StartCompanion())
        {
            Assert.False(first.WaitForExit(3000));
            first.Kill();
            first.WaitForExit();
        }

        var server = new help::SZMQ_C2S();
        server.StartServer();
        var plain = new Recorder();
        var mq = new Recorder();
        server.RegHandle(plain);
        server.Reg(mq);

        var client = new SZMQ_S2C();
        var pushed = new BlockingCollection<string>();
        var replies = new BlockingCollection<string>();
        client.OnRevCmd = pushed.Add;
        client.StartClient();

        client.SendString("hello", replies.Add);
        Assert.Equal("hello", Take(plain.Got));
        Assert.Equal("hello", Take(mq.Got));
        Assert.Equal("re:hello", Take(replies));

        server.Unreg(mq);
        server.UnRegHandle(plain);
        client.SendString("killsu|0", replies.Add);
        // With no handler registered the reply is empty and neither recorder sees the message.
        // Both lists are empty here because Take removed every earlier item.
        Assert.Equal("", Take(replies));
        Assert.Equal(0, mq.Got.Count + plain.Got.Count);

        server.SendString("log_01|shown");
        Assert.Equal("log_01|shown", Take(pushed));

        // With the companion's endpoint held here, a companion started beside it quits and ends.
        using (var second = StartCompanion())
        {
            Assert.True(second.WaitForExit(20000));
        }
        // The endpoint is let go for the editor's start tests, the client side first.
        StartupTests.Close(client);
        StartupTests.Close(server);
        StartupTests.WaitForFreeEndpoints();
    }
}
