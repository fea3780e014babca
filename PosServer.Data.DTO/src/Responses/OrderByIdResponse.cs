namespace PosServer.Data.DTO.Responses;

using Dictionaries.Orders;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with one order.
/// </summary>
public class OrderByIdResponse
{
    [JsonPropertyName("data")]
    public Order Data { get; set; }
}
