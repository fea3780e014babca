/*
 * Connection kinds, written to JSON by name, currently with one member at value 0.
 */
namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ConnectionType
{
    Terminal = 0,
}
