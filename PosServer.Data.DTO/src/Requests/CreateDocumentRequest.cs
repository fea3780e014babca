namespace PosServer.Data.DTO.Requests;

using Dictionaries.Documents;
using Enums.ServerEnums;
using System.Text.Json.Serialization;


/// <summary>
/// Body that posts a document to the server; made from a Document by an explicit cast.
/// </summary>
public class CreateDocumentRequest
{
    [JsonPropertyName("document_type_id")]
    public required int DocumentTypeId { get; set; }

    [JsonPropertyName("document_purpose")]
    public required DocumentPurpose DocumentPurpose { get; set; }

    [JsonPropertyName("document_products")]
    public required List<DocumentProduct> Products { get; set; }

    [JsonPropertyName("order_id")]
    public Guid? OrderId { get; set; }

    [JsonPropertyName("warehouse_id")]
    public int? WarehouseId { get; set; }

    [JsonPropertyName("target_kitchen_id")]
    public int? TargetKitchenId { get; set; }

    public static explicit operator CreateDocumentRequest(Document document) => document == null
        ? null
        : new CreateDocumentRequest
        {
            DocumentTypeId = document.DocumentTypeId,
            DocumentPurpose = document.DocumentPurpose,
            Products = document.Products?.ToList(),
            OrderId = document.OrderId,
            WarehouseId = document.WarehouseId,
            TargetKitchenId = document.TargetKitchenId
        };
}
