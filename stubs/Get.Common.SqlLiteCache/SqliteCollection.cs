// Stands in for the maker's Get.Common.SqlLiteCache (not served): a keyed collection stored as one SQLite table
// of key → JSON text, so every write snapshots the value and every read returns a fresh copy.
using System.Globalization;
using System.Text.Json;

namespace Get.Common.SqlLiteCache;

/// <summary>A table of values stored as JSON under a key; reads go to the file each time.</summary>
public class SqliteCollection<TKey, TValue>
{
    private readonly SqliteDatabase _database;
    private readonly string _table;

    /// <summary>Wraps the already created (quoted) table.</summary>
    internal SqliteCollection(SqliteDatabase database, string quotedTable)
    {
        _database = database;
        _table = quotedTable;
    }

    /// <summary>Stores the value under the key, replacing an existing one in place (its row order is kept).</summary>
    public void AddOrUpdate(TKey key, TValue value)
    {
        var keyText = KeyText(key);
        var json = JsonSerializer.Serialize(value, _database.JsonOptions);
        _database.Execute(command =>
        {
            command.CommandText = $"INSERT INTO {_table} (Key, Value) VALUES ($key, $value) ON CONFLICT(Key) DO UPDATE SET Value = excluded.Value;";
            command.Parameters.AddWithValue("$key", keyText);
            command.Parameters.AddWithValue("$value", json);
            return command.ExecuteNonQuery();
        });
    }

    /// <summary>Returns a fresh copy of the value under the key, or default when there is none.</summary>
    public TValue GetById(TKey key)
    {
        var keyText = KeyText(key);
        var json = _database.Execute(command =>
        {
            command.CommandText = $"SELECT Value FROM {_table} WHERE Key = $key;";
            command.Parameters.AddWithValue("$key", keyText);
            return command.ExecuteScalar() as string;
        });
        return json == null ? default : JsonSerializer.Deserialize<TValue>(json, _database.JsonOptions);
    }

    /// <summary>Returns fresh copies of all values in the order they were first added (empty when none).</summary>
    public List<TValue> GetAllEntities()
    {
        var rows = _database.Execute(command =>
        {
            command.CommandText = $"SELECT Value FROM {_table} ORDER BY rowid;";
            var values = new List<string>();
            using var reader = command.ExecuteReader();
            while (reader.Read())
                values.Add(reader.GetString(0));
            return values;
        });
        return rows.Select(json => JsonSerializer.Deserialize<TValue>(json, _database.JsonOptions)).ToList();
    }

    /// <summary>Whether a value is stored under the key.</summary>
    public bool Contains(TKey key)
    {
        var keyText = KeyText(key);
        return _database.Execute(command =>
        {
            command.CommandText = $"SELECT EXISTS(SELECT 1 FROM {_table} WHERE Key = $key);";
            command.Parameters.AddWithValue("$key", keyText);
            return Convert.ToInt64(command.ExecuteScalar(), CultureInfo.InvariantCulture) != 0;
        });
    }

    /// <summary>Removes the value under the key; a missing key is no error.</summary>
    public void Remove(TKey key)
    {
        var keyText = KeyText(key);
        _database.Execute(command =>
        {
            command.CommandText = $"DELETE FROM {_table} WHERE Key = $key;";
            command.Parameters.AddWithValue("$key", keyText);
            return command.ExecuteNonQuery();
        });
    }

    /// <summary>Empties the collection.</summary>
    public void RemoveAll()
    {
        _database.Execute(command =>
        {
            command.CommandText = $"DELETE FROM {_table};";
            return command.ExecuteNonQuery();
        });
    }

    /// <summary>The key as text (a Guid in its "D" form).</summary>
    private static string KeyText(TKey key)
    {
        ArgumentNullException.ThrowIfNull(key);
        return key is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : key.ToString();
    }
}
