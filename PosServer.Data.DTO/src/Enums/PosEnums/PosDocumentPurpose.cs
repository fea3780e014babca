/*
 * Purposes of point-of-sale documents, written to JSON by name, with Unknown as the zero default.
 */
namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


[JsonConverter(typeof(JsonStringEnumConverter))]
public enum PosDocumentPurpose
{
    Unknown = 0,
    /// <summary>
    /// Values after Unknown are implicit and count up by one, so ActOfDebiting is 1 and
    /// MonthlyInventory is 8. Inserting a member shifts every later number, though JSON still uses
    /// names.
    /// </summary>
    ActOfDebiting,
    Selling,
    QuestActOfCooking,
    ProductionMovement,
    Inventory,
    ControlInventory,
    DailyInventory,
    MonthlyInventory,
}
