/*
 * An order item from OrderItem with a required Guid id added.
 */
namespace PosServer.Data.DTO.Dictionaries.Orders.PosOrders;

using System.Text.Json.Serialization;


public class PosOrderItem : OrderItem
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }
}
