using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using NetMQ;
using NetMQ.Sockets;

/// <summary>
/// The server side of the command channel: binds its endpoint, offers every string a client sends
/// to the registered handlers and answers the sender; SendString pushes a command to the clients
/// it has heard from.
/// </summary>
public class SZMQ_C2S : IServiceServer
{
#if VISION_EDITOR
    // The editor mirrors the companion: it binds the companion's client endpoint.
    internal const string Name = "v3d-public-sharecmd-pipe-stream-95f3-client";
#else
    internal const string Name = ApplicationLauncher.Help.Program.serverName;
#endif
    internal const string Reply = "r";
    internal const string Command = "c";

    private readonly List<IStringHandler> handlers = new List<IStringHandler>();
    private readonly List<IStringHandlerMQ> handlersMQ = new List<IStringHandlerMQ>();
    private readonly List<byte[]> clients = new List<byte[]>();
    private NetMQQueue<string> outbox;
    private NetMQPoller poller;
    private RouterSocket socket;

    public void StartServer()
    {
        // The channel's listener shares its port under Mono, so a plain bind first tells
        // whether another process holds the endpoint; it throws if so.
        using (var probe = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            probe.Bind(new IPEndPoint(IPAddress.Loopback, Port(Name)));
        socket = new RouterSocket();
        socket.Bind(Address(Name));
        outbox = new NetMQQueue<string>();
        socket.ReceiveReady += OnReceive;
        outbox.ReceiveReady += (s, e) => Push(e.Queue.Dequeue());
        poller = new NetMQPoller { socket, outbox };
        poller.RunAsync();
    }

    /// <summary>
    /// The loopback endpoint of a channel name; both programs derive the same port from it.
    /// </summary>
    internal static string Address(string name)
    {
        return "tcp://127.0.0.1:" + Port(name);
    }

    private static int Port(string name)
    {
        uint hash = 2166136261;
        foreach (char c in name) hash = (hash ^ c) * 16777619;
        return 10000 + (int)(hash % 50000);
    }

    private void OnReceive(object sender, NetMQSocketEventArgs e)
    {
        var msg = e.Socket.ReceiveMultipartMessage();
        var client = msg[0].ToByteArray();
        if (!clients.Exists(c => Equal(c, client))) clients.Add(client);
        string result;
        Handle(msg[1].ConvertToString(Encoding.UTF8), out result);
        e.Socket.SendMoreFrame(client).SendMoreFrame(Reply).SendFrame(Encoding.UTF8.GetBytes(result ?? string.Empty));
    }

    private void Push(string info)
    {
        foreach (var client in clients)
            socket.SendMoreFrame(client).SendMoreFrame(Command).SendFrame(Encoding.UTF8.GetBytes(info));
    }

    private static bool Equal(byte[] a, byte[] b)
    {
        if (a.Length != b.Length) return false;
        for (int i = 0; i < a.Length; i++)
            if (a[i] != b[i]) return false;
        return true;
    }

    /// <summary>
    /// Offers the string to every handler; the first MQ handler that takes it gives the reply.
    /// </summary>
    private bool Handle(string cmd, out string result)
    {
        result = null;
        bool handled = false;
        IStringHandler[] plain;
        IStringHandlerMQ[] mq;
        lock (handlers)
        {
            plain = handlers.ToArray();
            mq = handlersMQ.ToArray();
        }
        foreach (var handler in plain)
            handled |= handler.HandleString(cmd);
        foreach (var handler in mq)
        {
            string reply;
            if (handler.Handle(cmd, out reply))
            {
                if (result == null) result = reply;
                handled = true;
            }
        }
        return handled;
    }

    public void HandleCmd(string cmd)
    {
        string result;
        Handle(cmd, out result);
    }

    public void SendString(string info)
    {
        outbox.Enqueue(info);
    }

    public void RegHandle(IStringHandler handler)
    {
        lock (handlers) handlers.Add(handler);
    }

    public void UnRegHandle(IStringHandler handler)
    {
        lock (handlers) handlers.Remove(handler);
    }

    public void Reg(IStringHandlerMQ handler)
    {
        lock (handlers) handlersMQ.Add(handler);
    }

    public void Unreg(IStringHandlerMQ handler)
    {
        lock (handlers) handlersMQ.Remove(handler);
    }
}
