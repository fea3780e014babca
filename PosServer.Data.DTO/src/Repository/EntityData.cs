namespace PosServer.Data.DTO.Repository;

using System.Text.Json.Serialization;


/// <summary>
/// Stored list of entities with the time it was last refreshed; nothing is required.
/// </summary>
public class EntityData<T>
{
    [JsonPropertyName("lastUpdate")]
    public DateTime LastUpdate { get; set; }

    [JsonPropertyName("entities")]
    public List<T> Entities { get; set; }
}
