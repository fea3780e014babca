namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


/// <summary>
/// Serialized by name; the numbers only matter for storage or comparison.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum OrderStatus
{
    New = 0,
    Cooking = 1,
    Printing = 2,
    Sending = 3,
    Completed = 4,
}
