using System;

/// <summary>
/// The records of the local database that are not whole objects, such as the open history.
/// </summary>
public class VisionDatabase
{
    /// <summary>
    /// Records that the project file was opened, with the editor version that opened it.
    /// </summary>
    public void AddOpenTemplateHistory(string saveLocation, string projectName, string version)
    {
        lock (tDB.Connection)
        {
            using (var cmd = tDB.Command("INSERT INTO TemplateHistory (Location, ProjectName, Version, OpenTime) VALUES (@p0, @p1, @p2, @p3)", saveLocation, projectName, version, DateTime.Now.ToString("s")))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
