/*
 * A menu product as sent to the point of sale. It carries identity and an optional parent, name,
 * article, type and unit. It also carries price, weight and optional descriptive fields, plus
 * stop, weight, print and send flags.
 */
namespace PosServer.Data.DTO.Dictionaries.Menu.PosMenu;

using System.Text.Json.Serialization;
using PosServer.Data.DTO.Enums.ServerEnums;


public class Product
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    /// <summary>
    /// Nullable, so a product without a parent has no value here.
    /// </summary>
    [JsonPropertyName("parentId")]
    public Guid? ParentId { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("article")]
    public required string Article { get; set; }

    [JsonPropertyName("type")]
    public required ProductType Type { get; set; }

    [JsonPropertyName("measureUnitName")]
    public required string MeasureUnitName { get; set; }

    /// <summary>
    /// Price and Weight are not required and read as 0 when absent.
    /// </summary>
    [JsonPropertyName("price")]
    public decimal Price { get; set; }

    [JsonPropertyName("image")]
    public string? Image { get; set; }

    [JsonPropertyName("description")]
    public string? Description { get; set; }

    [JsonPropertyName("barcode")]
    public string? Barcode { get; set; }

    [JsonPropertyName("weight")]
    public decimal Weight { get; set; }

    /// <summary>
    /// Nullable, unlike Weight, so a missing amount is told apart from zero.
    /// </summary>
    [JsonPropertyName("amountForCooking")]
    public decimal? AmountForCooking { get; set; }

    /// <summary>
    /// Kept as a string, with no date parsing during deserialization.
    /// </summary>
    [JsonPropertyName("expirationDate")]
    public string? ExpirationDate { get; set; }

    /// <summary>
    /// The only required flag. IsWeight, IsNeedPrint and IsNeedSend default to false.
    /// </summary>
    [JsonPropertyName("isStopped")]
    public required bool IsStopped { get; set; }

    [JsonPropertyName("isWeight")]
    public bool IsWeight { get; set; }

    [JsonPropertyName("isNeedPrint")]
    public bool IsNeedPrint { get; set; }

    [JsonPropertyName("isNeedSend")]
    public bool IsNeedSend { get; set; }
}
