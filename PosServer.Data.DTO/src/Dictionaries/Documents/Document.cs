/*
 * Request body for a document, mapped to snake_case JSON keys. It holds the document type id, its
 * purpose and the product lines. The order, warehouse and kitchen links are nullable and stay null
 * when the JSON leaves them out.
 */
namespace PosServer.Data.DTO.Dictionaries.Documents;

using System.Text.Json.Serialization;
using Enums.ServerEnums;



public class Document
{
    [JsonPropertyName("document_type_id")]
    public required int DocumentTypeId { get; set; }

    [JsonPropertyName("document_purpose")]
    public required DocumentPurpose DocumentPurpose { get; set; }

    /// <summary>
    /// Must be present in incoming JSON, as the required keyword demands.
    /// </summary>
    [JsonPropertyName("document_products")]
    public required List<DocumentProduct> Products { get; set; }

    [JsonPropertyName("order_id")]
    public Guid? OrderId { get; set; }

    [JsonPropertyName("warehouse_id")]
    public int? WarehouseId { get; set; }

    [JsonPropertyName("target_kitchen_id")]
    public int? TargetKitchenId { get; set; }
}
