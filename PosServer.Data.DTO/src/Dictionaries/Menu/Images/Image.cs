namespace PosServer.Data.DTO.Dictionaries.Menu.Images;

using System.Text.Json.Serialization;


/// <summary>
/// Reference from a product list item to an image by its number.
/// </summary>
public class Image
{
    [JsonPropertyName("id")]
    public int Id { get; set; }
}
