namespace PosServer.Data.DTO.Enums.PosEnums.SignalR;

using System.Text.Json.Serialization;


/// <summary>
/// Serialized by name; System is the zero default.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum NotificationType
{
    System = 0,
    WarningEnded = 1,
    Info = 2,
    ProductChanged = 3,
    OrderChanged = 4,
    ActOfCooking = 5,
    Daily = 6,
    Instant = 7,
}
