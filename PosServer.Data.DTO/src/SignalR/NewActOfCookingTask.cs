namespace PosServer.Data.DTO.SignalR;

using Enums.ServerEnums.SignalR;
using System.Text.Json.Serialization;


/// <summary>
/// Act-of-cooking task pushed by the server hub for the product list InternalProductListId.
/// </summary>
public class NewActOfCookingTask
{
    [JsonPropertyName("internal_product_list_id")]
    public int InternalProductListId { get; set; }

    [JsonPropertyName("type")]
    public TaskType Type { get; set; }
}
