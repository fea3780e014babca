namespace PosServer.Data.DTO.Enums.PosEnums.SignalR;

using System.Text.Json.Serialization;


/// <summary>
/// Mixes severity levels with categories such as News and Quest.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum Importance
{
    None = 0,
    Low = 1,
    High = 2,
    Critical = 3,
    System = 4,
    News = 5,
    Quest = 6,
}
