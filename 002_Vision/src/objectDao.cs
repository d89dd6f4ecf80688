/*
 * Maps rows of the local SQLite database to objects by reflection. Get reads every row of the
 * table named after T and sets each property that a column names; Save writes T's writable
 * properties as bound values. Both lock the shared tDB.Connection, so tDB.Main must have opened it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Records of the local database as objects: a table is named after its type and its columns
/// after the type's properties.
/// </summary>
public static class objectDao
{
    public static VisionDatabase Database { get; } = new VisionDatabase();

    public static List<T> Get<T>() where T : new()
    {
        var list = new List<T>();
        lock (tDB.Connection)
        {
            using (var cmd = tDB.Command("SELECT * FROM " + typeof(T).Name))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    T item = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        PropertyInfo p = typeof(T).GetProperty(reader.GetName(i));
                        object v = reader.GetValue(i);
                        // A column with no property of that name, or a NULL value, leaves the
                        // property as new T() set it.
                        if (p != null && !(v is DBNull))
                        {
                            // Enum columns come back as numbers, so they go through Enum.ToObject;
                            // Save writes enums as Int32 to match.
                            p.SetValue(item, p.PropertyType.IsEnum ? Enum.ToObject(p.PropertyType, v) : Convert.ChangeType(v, p.PropertyType));
                        }
                    }
                    list.Add(item);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Writes the record, in place of one with the same key.
    /// </summary>
    public static void Save<T>(T item)
    {
        PropertyInfo[] ps = typeof(T).GetProperties().Where(p => p.CanWrite).ToArray();
        // Placeholders @p0, @p1 ... follow the property order, which is how tDB.Command binds the
        // values.
        string sql = string.Format("INSERT OR REPLACE INTO {0} ({1}) VALUES ({2})", typeof(T).Name,
            string.Join(", ", ps.Select(p => p.Name)), string.Join(", ", ps.Select((p, i) => "@p" + i)));
        object[] values = ps.Select(p => p.PropertyType.IsEnum ? (object)Convert.ToInt32(p.GetValue(item)) : p.GetValue(item)).ToArray();
        lock (tDB.Connection)
        {
            using (var cmd = tDB.Command(sql, values))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
