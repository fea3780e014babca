namespace PosServer.Data.DTO.Dictionaries.Menu.Products;

using System.Text.Json.Serialization;


/// <summary>
/// How a product's modifier group is priced, served and split.
/// </summary>
public class GroupModifierSplitModel
{
    [JsonPropertyName("price")]
    public int Price { get; set; }

    [JsonPropertyName("serving_type")]
    public ProductServingType ServingType { get; set; }

    [JsonPropertyName("split_type")]
    public ProductSplitType SplitType { get; set; }
}
