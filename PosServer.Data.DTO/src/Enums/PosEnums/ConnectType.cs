/*
 * Printer connection kinds, written to JSON by name, for example "TCP" rather than 2.
 */
namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ConnectType
{
    UNKNOW = 0,
    USB    = 1,
    TCP    = 2,
}
