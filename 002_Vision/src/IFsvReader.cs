using System;

/// <summary>
/// A reader of one project file format (.fsv). Match tells, perhaps from another thread, whether
/// the file is in its format; ReadFsvFile makes it the current project, registers its assets and
/// then calls OnFinished.
/// </summary>
public interface IFsvReader
{
    Action OnFinished { get; set; }

    void Match(string fileName, Action<bool> onRevResult);

    void ReadFsvFile(string fileName);
}
