namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


/// <summary>
/// Shared by notifications, shifts and documents; NotSend is the zero default.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum SendingStatus
{
    NotSend = 0,
    Send = 1,
    Waiting = 2,
    SendWithoutProducts = 3,
    Error = 4,
}
