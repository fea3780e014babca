namespace PosServer.Data.DTO.Dictionaries.Menu;

using Images;
using Products;
using System.Text.Json.Serialization;


/// <summary>
/// Item of a product list; an item without InternalProduct is a group.
/// </summary>
public class ProductListItem
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("parent_id")]
    public Guid? ParentId { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("internal_product")]
    public InternalProduct InternalProduct { get; set; }

    [JsonPropertyName("product_group")]
    public ProductGroup ProductGroup { get; set; }

    [JsonPropertyName("include")]
    public bool Include { get; set; }

    [JsonPropertyName("sort")]
    public int Sort { get; set; }

    [JsonPropertyName("records1")]
    public List<ProductListItem> Records1 { get; set; }

    [JsonPropertyName("records2")]
    public List<ProductListItem> Records2 { get; set; }

    [JsonPropertyName("type")]
    public ProductListType Type { get; set; }

    [JsonPropertyName("measure_type")]
    public MeasureType MeasureType { get; set; }

    [JsonPropertyName("measure")]
    public double Measure { get; set; }

    [JsonPropertyName("measure_name")]
    public string MeasureName { get; set; }

    [JsonPropertyName("balance")]
    public int Balance { get; set; }

    [JsonPropertyName("kitchen")]
    public int Kitchen { get; set; }

    [JsonPropertyName("tax_percent")]
    public int TaxPercent { get; set; }

    [JsonPropertyName("images")]
    public List<Image> Images { get; set; }

    [JsonPropertyName("article")]
    public string Article { get; set; }

    [JsonPropertyName("barcodes")]
    public List<ProductVariantBarcode> Barcodes { get; set; }

    [JsonPropertyName("discount_available")]
    public bool DiscountAvailable { get; set; }

    [JsonPropertyName("mark_type")]
    public ProductMarkType? MarkType { get; set; }

    [JsonPropertyName("sale_price")]
    public int SalePrice { get; set; }

    [JsonPropertyName("position_alcohol_dec_mass")]
    public double PositionAlcoholDecMass { get; set; }

    [JsonPropertyName("position_balance_price")]
    public double PositionBalancePrice { get; set; }

    [JsonPropertyName("minimum_x_possible_step")]
    public double MinimumXPossibleStep { get; set; }

    [JsonPropertyName("group_modifier_split_model")]
    public GroupModifierSplitModel GroupModifierSplitModel { get; set; }

    [JsonPropertyName("has_modifiers")]
    public bool HasModifiers { get; set; }
}
