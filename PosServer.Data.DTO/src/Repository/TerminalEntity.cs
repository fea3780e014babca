namespace PosServer.Data.DTO.Repository;

using Dictionaries.Kitchens;
using Dictionaries.Labels;
using System.Text.Json.Serialization;
using WS.DTOs;


/// <summary>
/// Registered terminal; TemplateLabel stays null until a print template is chosen.
/// </summary>
public class TerminalEntity
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("kitchenInfo")]
    public required KitchenInfo KitchenInfo { get; set; }

    [JsonPropertyName("registerDate")]
    public required DateTime RegisterDate { get; set; }

    [JsonPropertyName("syncCatalogs")]
    public required List<Catalog> SyncCatalogs { get; set; }

    [JsonPropertyName("availibaleVersion")]
    public required string AvailableVersion { get; set; }

    [JsonPropertyName("currentVersion")]
    public required string CurrentVersion { get; set; }

    [JsonPropertyName("templateLabel")]
    public PrintableLabel TemplateLabel { get; set; }
}
