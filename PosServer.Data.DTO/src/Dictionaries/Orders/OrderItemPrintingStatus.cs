namespace PosServer.Data.DTO.Dictionaries.Orders;

using System.Text.Json.Serialization;


/// <summary>
/// Printing status of an order line; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum OrderItemPrintingStatus
{
    NotPrinted = 0,
}
