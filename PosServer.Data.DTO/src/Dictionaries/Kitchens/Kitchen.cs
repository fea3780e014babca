namespace PosServer.Data.DTO.Dictionaries.Kitchens;

using System.Text.Json.Serialization;


/// <summary>
/// Server kitchen; Id reads as 0 when the server sends none, which callers treat as not found.
/// </summary>
public class Kitchen
{
    [JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }
}
