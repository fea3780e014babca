/*
 * Print states, written to JSON by name. None is the zero default, as distinct from NotNeeded.
 */
namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


[JsonConverter(typeof(JsonStringEnumConverter))]
public enum PrintStatus
{
    None = 0,
    NotNeeded = 1,
    IsNeeded = 2,
    Printed = 3,
}
