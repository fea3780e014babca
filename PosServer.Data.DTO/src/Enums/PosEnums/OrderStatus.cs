/*
 * Order states, written to JSON by name, for example "Cooked" rather than 2.
 */
namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


[JsonConverter(typeof(JsonStringEnumConverter))]
public enum OrderStatus
{
    Available = 0,
    InProgress = 1,
    Cooked = 2,
    Error = 3,
    Cancelled = 4,
}
