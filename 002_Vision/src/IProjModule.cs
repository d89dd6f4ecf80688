/// <summary>
/// A module of extra scene settings saved with a project, such as the ground.
/// </summary>
public interface IProjModule
{
}
