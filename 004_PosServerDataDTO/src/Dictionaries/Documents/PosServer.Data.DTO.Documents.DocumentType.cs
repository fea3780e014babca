namespace PosServer.Data.DTO.Dictionaries.Documents;

using Accounts;
using Enums.ServerEnums;
using System.Text.Json.Serialization;
using Warehouses;


/// <summary>
/// Document type settings; any warehouse or account may be null when the type does not use it.
/// </summary>
public class DocumentType
{
    [JsonPropertyName("id")]
    public required int Id { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("comments")]
    public string? Comments { get; set; }

    /// <summary>
    /// Not required, so it falls back to the enum's zero value when absent.
    /// </summary>
    [JsonPropertyName("document_purpose")]
    public DocumentPurpose DocumentPurpose { get; set; }

    [JsonPropertyName("is_enabled")]
    public bool IsEnabled { get; set; }

    [JsonPropertyName("warehouse")]
    public Warehouse? Warehouse { get; set; }

    [JsonPropertyName("write_off_warehouse")]
    public Warehouse? WriteOffWarehouse { get; set; }

    [JsonPropertyName("receipt_warehouse")]
    public Warehouse? ReceiptWarehouse { get; set; }

    [JsonPropertyName("surplus_account")]
    public Account? SurplusAccount { get; set; }

    [JsonPropertyName("shortage_account")]
    public Account? ShortageAccount { get; set; }

    [JsonPropertyName("debit_account")]
    public Account? DebitAccount { get; set; }

    [JsonPropertyName("revenue_account")]
    public Account? RevenueAccount { get; set; }
}
