using System.IO;
using Mono.Data.Sqlite;

/// <summary>
/// The local database's thread: opens the database file in the program's data folder, making
/// its tables when they are missing, and then lets the other users of the database in.
/// </summary>
public static class tDB
{
    public const string Folder = "UserData";
    public static readonly string File = Path.Combine(Folder, "vision.db");

    private const string Schema =
        "CREATE TABLE IF NOT EXISTS config (key TEXT PRIMARY KEY, value TEXT);" +
        "CREATE TABLE IF NOT EXISTS FontFile (FontName TEXT, TrueTypeName TEXT, FilePath TEXT PRIMARY KEY, CNSupport INTEGER);" +
        "CREATE TABLE IF NOT EXISTS VisionEditorVersion (Major INTEGER, Minor INTEGER, Build INTEGER, Mark INTEGER);" +
        "CREATE TABLE IF NOT EXISTS TemplateHistory (Location TEXT, ProjectName TEXT, Version TEXT, OpenTime TEXT);" +
        "CREATE TABLE IF NOT EXISTS ManagedBundle (Name TEXT PRIMARY KEY, FilePath TEXT);";

    /// <summary>
    /// The database is open; objectDao and SQLDAO may be used.
    /// </summary>
    public static bool LocalVerify { get; private set; }

    internal static SqliteConnection Connection { get; private set; }

    public static void Main()
    {
        LocalVerify = false;
        Directory.CreateDirectory(Folder);
        Connection?.Close();
        Connection = new SqliteConnection("Data Source=" + File);
        Connection.Open();
        using (SqliteCommand cmd = new SqliteCommand(Schema, Connection))
        {
            cmd.ExecuteNonQuery();
        }
        LocalVerify = true;
    }

    /// <summary>
    /// A command on the open database with its values bound as @p0, @p1 ...
    /// </summary>
    internal static SqliteCommand Command(string sql, params object[] values)
    {
        SqliteCommand cmd = new SqliteCommand(sql, Connection);
        for (int i = 0; i < values.Length; i++)
        {
            cmd.Parameters.AddWithValue("@p" + i, values[i]);
        }
        return cmd;
    }
}
