namespace PosServer.Data.DTO.Dictionaries.Menu.PosStopList;

using System.Text.Json.Serialization;


/// <summary>
/// Stopped product as terminals see it; Name and ParentId are filled from the menu.
/// </summary>
public class PosStoppedProduct
{
    [JsonPropertyName("productId")]
    public required Guid ProductId { get; set; }

    [JsonPropertyName("stoppedAt")]
    public required DateTime StoppedAt { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("parentId")]
    public Guid? ParentId { get; set; }
}
