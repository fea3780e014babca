/*
 * An image for a product, carried as a base64 string alongside its own numeric id, ident and name.
 */
namespace PosServer.Data.DTO.Dictionaries.Menu.Images;

using System.Text.Json.Serialization;


public class ProductImage
{
    /// <summary>
    /// The key id holds the product Guid, while the image's own int id travels under image_id.
    /// Swapping these two would bind the wrong values.
    /// </summary>
    [JsonPropertyName("id")]
    public required Guid ProductId { get; set; }

    [JsonPropertyName("image_base64")]
    public required string ImageBase64 { get; set; }

    [JsonPropertyName("image_id")]
    public int Id { get; set; }

    [JsonPropertyName("ident")]
    public string Ident { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }
}
