namespace PosServer.Data.DTO.Dictionaries.Orders;

using System.Text.Json.Serialization;


/// <summary>
/// Kind of an order line; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum OrderItemType
{
    product = 0,
}
