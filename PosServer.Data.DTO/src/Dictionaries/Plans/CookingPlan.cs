namespace PosServer.Data.DTO.Dictionaries.Plans;

using System.Text.Json.Serialization;


/// <summary>
/// Cooking plan of one day; DocumentsIds lists the documents already counted into it.
/// </summary>
public class CookingPlan
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("date")]
    public required DateTime Date { get; set; }

    [JsonPropertyName("documentsIds")]
    public required List<Guid> DocumentsIds { get; set; }

    [JsonPropertyName("items")]
    public required List<CookingPlanItem> Items { get; set; }
}
