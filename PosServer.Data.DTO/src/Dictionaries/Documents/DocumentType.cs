/*
 * Settings for one document type, as read from snake_case JSON. They cover the type's purpose, its
 * enabled, view and edit flags, and optional warehouses and accounts. They also hold printing
 * templates and several behaviour switches. Only Id and Name are required. Every other member
 * falls back to its default when the JSON leaves it out.
 */
namespace PosServer.Data.DTO.Dictionaries.Documents;

using Accounts;
using Enums.ServerEnums;
using System.Text.Json.Serialization;
using Warehouses;


public class DocumentType
{
    [JsonPropertyName("id")]
    public required int Id { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("comments")]
    public string? Comments { get; set; }

    /// <summary>
    /// Not nullable, so a missing key leaves the enum's zero member.
    /// </summary>
    [JsonPropertyName("document_purpose")]
    public DocumentPurpose DocumentPurpose { get; set; }

    [JsonPropertyName("is_enabled")]
    public bool IsEnabled { get; set; }

    /// <summary>
    /// The three warehouses are separate nullable links, and any of them can be absent
    /// independently.
    /// </summary>
    [JsonPropertyName("warehouse")]
    public Warehouse? Warehouse { get; set; }

    [JsonPropertyName("write_off_warehouse")]
    public Warehouse? WriteOffWarehouse { get; set; }

    [JsonPropertyName("receipt_warehouse")]
    public Warehouse? ReceiptWarehouse { get; set; }

    /// <summary>
    /// Each of the four accounts is optional and stays null when its key is missing.
    /// </summary>
    [JsonPropertyName("surplus_account")]
    public Account? SurplusAccount { get; set; }

    [JsonPropertyName("shortage_account")]
    public Account? ShortageAccount { get; set; }

    [JsonPropertyName("debit_account")]
    public Account? DebitAccount { get; set; }

    [JsonPropertyName("revenue_account")]
    public Account? RevenueAccount { get; set; }

    /// <summary>
    /// These strings are neither required nor nullable. If the JSON omits CategoryName, Code or
    /// either printing template, they still hold null at runtime.
    /// </summary>
    [JsonPropertyName("category_name")]
    public string CategoryName { get; set; }

    [JsonPropertyName("code")]
    public string Code { get; set; }

    /// <summary>
    /// Separate from the int Id above and typed as DocumentTypeId. The same JSON key carries a
    /// plain int in Document.
    /// </summary>
    [JsonPropertyName("document_type_id")]
    public DocumentTypeId DocumentTypeId { get; set; }

    [JsonPropertyName("category_id")]
    public int CategoryId { get; set; }

    [JsonPropertyName("view_enabled")]
    public bool ViewEnabled { get; set; }

    [JsonPropertyName("edit_enabled")]
    public bool EditEnabled { get; set; }

    [JsonPropertyName("alert_before_deletion")]
    public bool AlertBeforeDeletion { get; set; }

    [JsonPropertyName("counterparty_difference_is_notified")]
    public bool CounterpartyDifferenceIsNotified { get; set; }

    [JsonPropertyName("warehouse_direction_is_changed")]
    public bool WarehouseDirectionIsChanged { get; set; }

    [JsonPropertyName("printing_template_document")]
    public string PrintingTemplateDocument { get; set; }

    [JsonPropertyName("printing_template_article")]
    public string PrintingTemplateArticle { get; set; }

    /// <summary>
    /// Int members such as Shortcut and ExciseReturnCode read as 0 when their keys are absent.
    /// </summary>
    [JsonPropertyName("shortcut")]
    public int Shortcut { get; set; }

    [JsonPropertyName("signature_required")]
    public bool SignatureRequired { get; set; }

    [JsonPropertyName("excise_return_code")]
    public int ExciseReturnCode { get; set; }

    [JsonPropertyName("print_several_copies")]
    public bool PrintSeveralCopies { get; set; }
}
