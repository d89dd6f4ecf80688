/// <summary>
/// The application hub: the editor, its data and services, reached from every part of the program.
/// </summary>
public static class VisionApp
{
}
