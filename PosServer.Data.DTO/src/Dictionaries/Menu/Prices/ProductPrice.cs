namespace PosServer.Data.DTO.Dictionaries.Menu.Prices;

using System.Text.Json.Serialization;


/// <summary>
/// Product price valid until EndDate; ProductId is the product's id as text.
/// </summary>
public class ProductPrice
{
    [JsonPropertyName("product_id")]
    public required string ProductId { get; set; }

    [JsonPropertyName("price")]
    public required decimal Price { get; set; }

    [JsonPropertyName("end_date")]
    public required DateTime EndDate { get; set; }

    [JsonPropertyName("material_id")]
    public string MaterialId { get; set; }
}
