namespace PosServer.Data.DTO.Repository;

using Dictionaries.Menu.PosStopList;
using Enums.PosEnums;
using System.Text.Json.Serialization;


/// <summary>
/// Stored stop list; Status tells whether it has reached the server.
/// </summary>
public class StopListEntity
{
    [JsonPropertyName("lastUpdate")]
    public required DateTime LastUpdate { get; set; }

    [JsonPropertyName("entities")]
    public required List<PosStoppedProduct> Entities { get; set; }

    [JsonPropertyName("status")]
    public required SendingStatus Status { get; set; }
}
