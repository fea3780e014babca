namespace PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;

using System.Text.Json.Serialization;


/// <summary>
/// Adds display name and the print and send flags to a document line.
/// </summary>
public class PosDocumentProduct : DocumentProduct
{
    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("isWeight")]
    public required bool IsWeight { get; set; }

    [JsonPropertyName("isNeedSend")]
    public required bool IsNeedSend { get; set; }

    [JsonPropertyName("isNeedPrint")]
    public required bool IsNeedPrint { get; set; }
}
