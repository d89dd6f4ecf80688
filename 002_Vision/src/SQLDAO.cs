/// <summary>
/// The program's settings by key in the local database.
/// </summary>
public static class SQLDAO
{
    public static bool TryReadConfig(string key, out string value)
    {
        lock (tDB.Connection)
        {
            using (var cmd = tDB.Command("SELECT value FROM config WHERE key = @p0", key))
            {
                value = cmd.ExecuteScalar() as string;
            }
        }
        return value != null;
    }

    /// <summary>
    /// Stores the value; a key already stored keeps its value unless overwrite is set.
    /// </summary>
    public static void WriteConfig(string key, string value, bool overwrite)
    {
        string sql = overwrite ? "INSERT OR REPLACE INTO config (key, value) VALUES (@p0, @p1)" : "INSERT OR IGNORE INTO config (key, value) VALUES (@p0, @p1)";
        lock (tDB.Connection)
        {
            using (var cmd = tDB.Command(sql, key, value))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
