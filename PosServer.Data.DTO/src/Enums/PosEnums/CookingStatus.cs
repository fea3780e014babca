namespace PosServer.Data.DTO.Enums.PosEnums;

using System.Text.Json.Serialization;


/// <summary>
/// Cooking state of a document line; serialized by name, Unknow is the zero default.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum CookingStatus
{
    Unknow = 0,
    CookingWork = 1,
    Cooked = 2,
}
