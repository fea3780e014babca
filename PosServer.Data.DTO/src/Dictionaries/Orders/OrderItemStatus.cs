namespace PosServer.Data.DTO.Dictionaries.Orders;

using System.Text.Json.Serialization;


/// <summary>
/// Server status of an order line; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum OrderItemStatus
{
    not_printed = 0,
}
