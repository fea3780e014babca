namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


/// <summary>
/// Shared by notifications, shifts and documents; New is the zero default.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum SendingStatus
{
    New = 0,
    Success = 1,
    Waiting = 2,
    NotRequired = 3,
    Error = 4,
}
