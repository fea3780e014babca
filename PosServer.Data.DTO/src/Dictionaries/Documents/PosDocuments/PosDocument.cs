/*
 * A document as held on the point of sale. It carries identity, links to an order and to external
 * records, timestamps, purpose and print and sending statuses. It also holds two product lists:
 * all products, and those not yet printed.
 */
namespace PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;

using Enums.PosEnums;
using System.Text.Json.Serialization;


public class PosDocument
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    /// <summary>
    /// Keys here are mostly camelCase, but warehouse_id and target_kitchen_id are snake_case. The
    /// exact strings must stay as written for the JSON to bind.
    /// </summary>
    [JsonPropertyName("documentTypeId")]
    public required int DocumentTypeId { get; set; }

    [JsonPropertyName("number")]
    public required string Number { get; set; }

    [JsonPropertyName("externalId")]
    public Guid? ExternalId { get; set; }

    [JsonPropertyName("orderId")]
    public Guid? OrderId { get; set; }

    [JsonPropertyName("orderNumber")]
    public int? OrderNumber { get; set; }

    [JsonPropertyName("warehouse_id")]
    public int? WarehouseId { get; set; }

    [JsonPropertyName("target_kitchen_id")]
    public int? TargetKitchenId { get; set; }

    [JsonPropertyName("createDate")]
    public required DateTime CreateDate { get; set; }

    /// <summary>
    /// Required but nullable, so the key must be set, yet null is an accepted value.
    /// </summary>
    [JsonPropertyName("completedDate")]
    public required DateTime? CompletedDate { get; set; }

    /// <summary>
    /// The JSON key is posDocumentType, even though the property and its enum are named for
    /// purpose.
    /// </summary>
    [JsonPropertyName("posDocumentType")]
    public required PosDocumentPurpose PosDocumentPurpose { get; set; }

    [JsonPropertyName("printStatus")]
    public required PrintStatus PrintStatus { get; set; }

    [JsonPropertyName("sendingStatus")]
    public required SendingStatus SendingStatus { get; set; }

    [JsonPropertyName("comment")]
    public string? Comment { get; set; }

    [JsonPropertyName("products")]
    public required List<PosDocumentProduct> Products { get; set; }

    /// <summary>
    /// Kept apart from Products and also required, so an empty list must still be supplied.
    /// </summary>
    [JsonPropertyName("notPrintedProducts")]
    public required List<PosDocumentProduct> NotPrintedProducts { get; set; }
}
