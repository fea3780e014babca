namespace PosServer.Data.DTO.Dictionaries.Plans;

using Enums.PosEnums;
using System.Text.Json.Serialization;


/// <summary>
/// Product line of a cooking plan; Fact is the sum of the amounts cooked per period.
/// </summary>
public class CookingPlanItem
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("plan")]
    public required decimal Plan { get; set; }

    [JsonPropertyName("fact")]
    public required decimal Fact { get; set; }

    [JsonPropertyName("cookedItems")]
    public required Dictionary<PeriodType, decimal> CookedItems { get; set; }

    [JsonPropertyName("groupName")]
    public required string GroupName { get; set; }
}
