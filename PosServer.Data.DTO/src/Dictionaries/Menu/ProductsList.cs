namespace PosServer.Data.DTO.Dictionaries.Menu;

using System.Text.Json.Serialization;


/// <summary>
/// Server product list (a menu): its items are groups and products linked by ParentId.
/// </summary>
public class ProductsList
{
    [JsonPropertyName("id")]
    public required int Id { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("is_default")]
    public required bool IsDefault { get; set; }

    [JsonPropertyName("is_enabled")]
    public required bool IsEnabled { get; set; }

    [JsonPropertyName("items")]
    public List<ProductListItem> Items { get; set; }

    [JsonPropertyName("ident")]
    public string Ident { get; set; }

    [JsonPropertyName("description")]
    public string Description { get; set; }

    [JsonPropertyName("price_scope")]
    public object PriceScope { get; set; }

    [JsonPropertyName("department_size")]
    public int DepartmentSize { get; set; }

    [JsonPropertyName("products_count")]
    public int ProductsCount { get; set; }
}
