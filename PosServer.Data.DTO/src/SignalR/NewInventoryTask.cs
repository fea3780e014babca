namespace PosServer.Data.DTO.SignalR;

using Enums.ServerEnums.SignalR;
using System.Text.Json.Serialization;


/// <summary>
/// Inventory task pushed by the server hub for the product list InternalProductListId.
/// </summary>
public class NewInventoryTask
{
    [JsonPropertyName("internal_product_list_id")]
    public int InternalProductListId { get; set; }

    [JsonPropertyName("type")]
    public TaskType Type { get; set; }

    [JsonPropertyName("periodicity")]
    public Periodicity Periodicity { get; set; }
}
