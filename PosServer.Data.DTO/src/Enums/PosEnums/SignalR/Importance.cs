namespace PosServer.Data.DTO.Enums.PosEnums.SignalR;

using System.Text.Json.Serialization;


/// <summary>
/// Mixes severity levels with categories such as WarningEnded and Quest.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum Importance
{
    Default = 0,
    Info = 1,
    High = 2,
    Critic = 3,
    Action = 4,
    WarningEnded = 5,
    Quest = 6,
}
