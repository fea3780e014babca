namespace PosServer.Data.DTO.Dictionaries.Menu.Products;

using Enums.ServerEnums;
using System.Text.Json.Serialization;


/// <summary>
/// Server product (one page record of the products list); Ident is the article shown on menus.
/// </summary>
public class ProductItem
{
    [JsonPropertyName("id")]
    public Guid Id { get; set; }

    [JsonPropertyName("ident")]
    public required string Ident { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("type")]
    public ProductType Type { get; set; }

    [JsonPropertyName("measure_name")]
    public string MeasureName { get; set; }

    [JsonPropertyName("kitchen_name")]
    public string KitchenName { get; set; }

    [JsonPropertyName("kitchen_printer_ident")]
    public string KitchenPrinterIdent { get; set; }

    [JsonPropertyName("printable_printer_label_id")]
    public int PrintablePrinterLabelId { get; set; }

    [JsonPropertyName("position_alcohol_dec_mass")]
    public float PositionAlcoholDecMass { get; set; }

    [JsonPropertyName("position_balance_price")]
    public float PositionBalancePrice { get; set; }

    [JsonPropertyName("foreign_name")]
    public string ForeignName { get; set; }

    [JsonPropertyName("mark_type")]
    public ProductMarkType? MarkType { get; set; }

    [JsonPropertyName("minimum_x_possible_step")]
    public float MinimumXPossibleStep { get; set; }

    [JsonPropertyName("group_modifier_split_model")]
    public GroupModifierSplitModel GroupModifierSplitModel { get; set; }

    [JsonPropertyName("are_ingredients_required")]
    public bool AreIngredientsRequired { get; set; }

    [JsonPropertyName("parent_ident")]
    public string ParentIdent { get; set; }

    [JsonPropertyName("parent_name")]
    public string ParentName { get; set; }

    [JsonPropertyName("tax_percent")]
    public int TaxPercent { get; set; }

    [JsonPropertyName("purchase_price")]
    public int PurchasePrice { get; set; }

    [JsonPropertyName("image_id")]
    public int ImageId { get; set; }
}
