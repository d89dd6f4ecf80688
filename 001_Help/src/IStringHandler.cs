/// <summary>
/// String-handler contracts that return bool, plus a request paired with its result callback.
/// </summary>
public interface IStringHandler
{
    bool HandleString(string txt);
}

public interface IStringHandlerMQ
{
    bool Handle(string msg, out string result);
}

public struct Request_s2c
{
    public string request;
    public System.Action<string> resultHandle;
}
