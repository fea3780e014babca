namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


/// <summary>
/// Members after Unknown take implicit values 1 to 8, so inserting a member shifts those numbers.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum PosDocumentType
{
    Unknown = 0,
    ActOfDebiting,
    ActOfCooking,
    QuestActOfCooking,
    Movement,
    Inventory,
    ControlInventory,
    DailyInventory,
    MonthlyInventory,
}
