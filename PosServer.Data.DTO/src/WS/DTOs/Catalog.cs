namespace PosServer.Data.DTO.WS.DTOs;

using System.Text.Json.Serialization;


/// <summary>
/// Catalog a terminal synchronizes; Date is null until the catalog has been loaded.
/// </summary>
public class Catalog
{
    [JsonPropertyName("date")]
    public required DateTime? Date { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("title")]
    public required string Title { get; set; }
}
