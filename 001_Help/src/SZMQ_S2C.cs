using System;
using System.Collections.Generic;
using System.Text;
using NetMQ;
using NetMQ.Sockets;

/// <summary>
/// The client side of the command channel: sends queued requests to the peer's server and hands
/// each reply to the request's result handler; commands the server pushes go to OnRevCmd.
/// </summary>
public class SZMQ_S2C : IServiceClient
{
#if VISION_EDITOR
    // The editor mirrors the companion: it connects to the companion's server endpoint.
    internal const string Name = "v3d-public-sharecmd-pipe-stream-95f3-server";
#else
    internal const string Name = ApplicationLauncher.Help.Program.clientName;
#endif

    private readonly Queue<Action<string>> waiting = new Queue<Action<string>>();
    private NetMQQueue<Request_s2c> requests;
    private NetMQPoller poller;

    public Action<string> OnRevCmd { private get; set; }

    public void StartClient()
    {
        var socket = new DealerSocket();
        socket.Connect(SZMQ_C2S.Address(Name));
        requests = new NetMQQueue<Request_s2c>();
        requests.ReceiveReady += (s, e) =>
        {
            var request = e.Queue.Dequeue();
            waiting.Enqueue(request.resultHandle);
            socket.SendFrame(Encoding.UTF8.GetBytes(request.request ?? string.Empty));
        };
        socket.ReceiveReady += (s, e) =>
        {
            var kind = e.Socket.ReceiveFrameString();
            var text = e.Socket.ReceiveFrameString(Encoding.UTF8);
            if (kind == SZMQ_C2S.Reply)
                waiting.Dequeue()?.Invoke(text);
            else
                OnRevCmd?.Invoke(text);
        };
        poller = new NetMQPoller { socket, requests };
        poller.RunAsync();
    }

    public void SendString(string request, Action<string> resultHandle)
    {
        requests.Enqueue(new Request_s2c { request = request, resultHandle = resultHandle });
    }
}
