namespace PosServer.Data.DTO.Responses;

using Dictionaries.Orders;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with the orders.
/// </summary>
public class OrdersResponse
{
    [JsonPropertyName("data")]
    public ResponseWithRecords<Order> Data { get; set; }
}
