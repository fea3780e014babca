namespace PosServer.Data.DTO.Enums.PosEnums.SignalR;

using System.Text.Json.Serialization;


/// <summary>
/// Serialized by name; None is the zero default.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum NotificationType
{
    None = 0,
    News = 1,
    Notification = 2,
    Menu = 3,
    Order = 4,
    ActOfCooking = 5,
    DailyInventory = 6,
    MonthlyInventory = 7,
}
