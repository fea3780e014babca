namespace PosServer.Data.DTO.Responses.DTOs;

using System.Text.Json.Serialization;


/// <summary>
/// Answer data of a shift update; Id is the server's id of it, null when none was given.
/// </summary>
public class UpdatePersonalShiftResponseData
{
    [JsonPropertyName("id")]
    public Guid? Id { get; set; }

    [JsonPropertyName("message")]
    public string Message { get; set; }
}
