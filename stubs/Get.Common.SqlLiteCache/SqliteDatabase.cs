// Stands in for the maker's Get.Common.SqlLiteCache (not served): one SQLite file (Microsoft.Data.Sqlite) holding
// one key → JSON-text table per collection.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Data.Sqlite;

namespace Get.Common.SqlLiteCache;

/// <summary>An SQLite database file; instances on the same file share one lock, so they can be used at once from any thread.</summary>
public class SqliteDatabase
{
    private static readonly ConcurrentDictionary<string, object> FileLocks = new(StringComparer.Ordinal);

    private readonly string _connectionString;
    private readonly object _fileLock;

    /// <summary>Opens (creating the file and its folder when missing) the database at the path.</summary>
    public SqliteDatabase(string dbFilePath, MapperSettings settings)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(dbFilePath);
        var fullPath = Path.GetFullPath(dbFilePath);
        var folder = Path.GetDirectoryName(fullPath);
        if (!string.IsNullOrEmpty(folder))
            Directory.CreateDirectory(folder);

        _connectionString = new SqliteConnectionStringBuilder
        {
            DataSource = fullPath,
            Mode = SqliteOpenMode.ReadWriteCreate,
            DefaultTimeout = 30
        }.ToString();
        _fileLock = FileLocks.GetOrAdd(fullPath, _ => new object());
        JsonOptions = CreateJsonOptions(settings ?? new MapperSettings());
        Execute(command =>
        {
            command.CommandText = "PRAGMA journal_mode=WAL;";
            return command.ExecuteScalar();
        });
    }

    /// <summary>The serializer options built from the MapperSettings.</summary>
    internal JsonSerializerOptions JsonOptions { get; }

    /// <summary>Returns the collection of that name, creating its table if it does not exist yet (existing rows are kept).</summary>
    public SqliteCollection<TKey, TValue> CreateNewCollection<TKey, TValue>(string name)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(name);
        var table = "\"" + name.Replace("\"", "\"\"") + "\"";
        Execute(command =>
        {
            command.CommandText = $"CREATE TABLE IF NOT EXISTS {table} (Key TEXT NOT NULL PRIMARY KEY, Value TEXT NOT NULL);";
            return command.ExecuteNonQuery();
        });
        return new SqliteCollection<TKey, TValue>(this, table);
    }

    /// <summary>Runs one command on a fresh connection while holding the file's lock.</summary>
    internal T Execute<T>(Func<SqliteCommand, T> work)
    {
        lock (_fileLock)
        {
            using var connection = new SqliteConnection(_connectionString);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "PRAGMA busy_timeout=10000;";
            command.ExecuteNonQuery();
            return work(command);
        }
    }

    /// <summary>Default System.Text.Json options plus the null handling and string clean-up the settings ask for.</summary>
    private static JsonSerializerOptions CreateJsonOptions(MapperSettings settings)
    {
        var options = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = settings.SerializeNullValues ? JsonIgnoreCondition.Never : JsonIgnoreCondition.WhenWritingNull
        };
        if (settings.ParseEmptyStringToNull || settings.TrimWhiteSpace)
            options.Converters.Add(new StringReadConverter(settings.ParseEmptyStringToNull, settings.TrimWhiteSpace));
        return options;
    }

    /// <summary>Reads strings trimmed and/or with "" as null; writes them unchanged.</summary>
    private sealed class StringReadConverter(bool emptyToNull, bool trim) : JsonConverter<string>
    {
        public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var value = reader.GetString();
            if (trim)
                value = value?.Trim();
            return emptyToNull && value?.Length == 0 ? null : value;
        }

        public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value);
        }
    }
}
