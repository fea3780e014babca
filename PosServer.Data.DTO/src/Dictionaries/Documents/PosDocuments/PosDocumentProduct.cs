/*
 * A document line as used on the point of sale. It inherits product_id and amount from
 * DocumentProduct and adds the name, weight, send and print flags, and product type. It also adds
 * cooking status and a parent group.
 */
namespace PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;

using Enums.PosEnums;
using Enums.ServerEnums;
using System.Text.Json.Serialization;


public class PosDocumentProduct : DocumentProduct
{
    [JsonPropertyName("name")]
    public required string Name { get; set; }

    /// <summary>
    /// The three flags are required booleans, while Type and CookingStatus below are optional.
    /// </summary>
    [JsonPropertyName("isWeight")]
    public required bool IsWeight { get; set; }

    [JsonPropertyName("isNeedSend")]
    public required bool IsNeedSend { get; set; }

    [JsonPropertyName("isNeedPrint")]
    public required bool IsNeedPrint { get; set; }

    /// <summary>
    /// Absent keys leave the zero member of ProductType and of CookingStatus.
    /// </summary>
    [JsonPropertyName("type")]
    public ProductType Type { get; set; }

    [JsonPropertyName("cookingStatus")]
    public CookingStatus CookingStatus { get; set; }

    /// <summary>
    /// The product's group in the menu; null for a top-level product.
    /// </summary>
    [JsonPropertyName("parentId")]
    public Guid? ParentId { get; set; }
}
