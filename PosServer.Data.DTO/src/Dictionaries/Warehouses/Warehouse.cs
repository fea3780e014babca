namespace PosServer.Data.DTO.Dictionaries.Warehouses;

using System.Text.Json.Serialization;


/// <summary>
/// Server warehouse; its int Id is what documents carry as warehouse_id.
/// </summary>
public class Warehouse
{
    [JsonPropertyName("id")]
    public required int Id { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("is_primary")]
    public bool IsPrimary { get; set; }
}
