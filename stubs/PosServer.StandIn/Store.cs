// Stands in for the central Pos-Server's database: the catalogs loaded from seed.json and what callers sent to it.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PosServer.StandIn;

/// <summary>In-memory catalogs (a JSON seed file) and the records of what callers posted, behind one lock.</summary>
public sealed class Store
{
    private readonly object _gate = new();
    private readonly Dictionary<string, List<JsonObject>> _catalogs = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, List<JsonObject>> _received = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Hub connections now open, by connection id, with the time they connected.</summary>
    public ConcurrentDictionary<string, DateTime> Connections { get; } = new();

    /// <summary>Loads every array of the seed's root object as a catalog of that name.</summary>
    public Store(string seedPath)
    {
        var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        var root = JsonNode.Parse(File.ReadAllText(seedPath), null, options) as JsonObject
            ?? throw new InvalidDataException($"{seedPath}: the root must be a JSON object.");
        foreach (var (name, value) in root)
            if (value is JsonArray array)
                _catalogs[name] = array.OfType<JsonObject>().Select(o => (JsonObject)o.DeepClone()).ToList();
    }

    /// <summary>The key a record is found by: its "id", else its "product_id" (prices, stopped products).</summary>
    public static string Key(JsonObject record) => KeyOf(record["id"] ?? record["product_id"]);

    /// <summary>A JSON value as a comparable key: Guids in "D" form, other strings as they are, numbers as written.</summary>
    public static string KeyOf(JsonNode node)
    {
        if (node is not JsonValue value) return null;
        if (value.TryGetValue(out string text)) return Guid.TryParse(text, out var guid) ? guid.ToString("D") : text;
        return value.ToJsonString();
    }

    /// <summary>A key given in a URL, normalised like <see cref="KeyOf"/>.</summary>
    public static string KeyOf(string text) => Guid.TryParse(text, out var guid) ? guid.ToString("D") : text;

    /// <summary>Whether a catalog of that name exists.</summary>
    public bool HasCatalog(string name)
    {
        lock (_gate) return _catalogs.ContainsKey(name);
    }

    /// <summary>Copies of the catalog's records that match (all when no filter).</summary>
    public List<JsonObject> All(string catalog, Func<JsonObject, bool> filter = null)
    {
        lock (_gate)
            return _catalogs.TryGetValue(catalog, out var list)
                ? list.Where(filter ?? (_ => true)).Select(o => (JsonObject)o.DeepClone()).ToList()
                : [];
    }

    /// <summary>A copy of the record with that key, or null.</summary>
    public JsonObject Find(string catalog, string key) =>
        key == null ? null : All(catalog, o => Key(o) == KeyOf(key)).FirstOrDefault();

    /// <summary>Adds the record or replaces the one with the same key; false for an unknown catalog or a record without key.</summary>
    public bool Upsert(string catalog, JsonObject record)
    {
        var key = Key(record);
        lock (_gate)
        {
            if (key == null || !_catalogs.TryGetValue(catalog, out var list)) return false;
            var index = list.FindIndex(o => Key(o) == key);
            if (index >= 0) list[index] = (JsonObject)record.DeepClone();
            else list.Add((JsonObject)record.DeepClone());
            return true;
        }
    }

    /// <summary>Removes the record with that key; false when there is none.</summary>
    public bool Delete(string catalog, string key)
    {
        lock (_gate)
            return _catalogs.TryGetValue(catalog, out var list) && list.RemoveAll(o => Key(o) == KeyOf(key)) > 0;
    }

    /// <summary>Replaces the whole catalog.</summary>
    public void Replace(string catalog, IEnumerable<JsonObject> records)
    {
        lock (_gate) _catalogs[catalog] = records.Select(o => (JsonObject)o.DeepClone()).ToList();
    }

    /// <summary>Keeps something a caller sent (documents, shifts, stop lists, pongs).</summary>
    public void Record(string kind, JsonObject entry)
    {
        lock (_gate)
        {
            if (!_received.TryGetValue(kind, out var list)) _received[kind] = list = [];
            list.Add((JsonObject)entry.DeepClone());
        }
    }

    /// <summary>Copies of what was received of that kind, oldest first.</summary>
    public JsonArray Received(string kind)
    {
        lock (_gate)
            return new JsonArray(_received.TryGetValue(kind, out var list) ? list.Select(o => o.DeepClone()).ToArray() : []);
    }
}
