/// <summary>
/// A panel that takes the editor's string commands.
/// </summary>
public interface ISpecialCmdHandler
{
    void HandleStringCmd(string cmd);
}
