/// <summary>
/// Server contract for starting, handling commands, sending strings and registering handlers.
/// </summary>
public interface IServiceServer
{
    void HandleCmd(string cmd);
    void SendString(string info);
    void StartServer();
    void RegHandle(IStringHandler handler);
    void UnRegHandle(IStringHandler handler);
}
