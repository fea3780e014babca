namespace PosServer.Data.DTO.Dictionaries.Menu.Products;

using System.Text.Json.Serialization;


/// <summary>
/// Barcode of a product variant; ItemVariantId is the variant (price) it belongs to.
/// </summary>
public class ProductVariantBarcode
{
    [JsonPropertyName("id")]
    public Guid Id { get; set; }

    [JsonPropertyName("value")]
    public string Value { get; set; }

    [JsonPropertyName("type")]
    public string Type { get; set; }

    [JsonPropertyName("package")]
    public float Package { get; set; }

    [JsonPropertyName("default")]
    public int Default { get; set; }

    [JsonPropertyName("item_variant_id")]
    public Guid ItemVariantId { get; set; }

    [JsonPropertyName("code")]
    public string Code { get; set; }

    [JsonPropertyName("owner_id")]
    public Guid? OwnerId { get; set; }
}
