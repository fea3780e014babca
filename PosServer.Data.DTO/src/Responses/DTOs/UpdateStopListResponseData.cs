namespace PosServer.Data.DTO.Responses.DTOs;

using System.Text.Json.Serialization;


/// <summary>
/// Answer data of a stop list update; an empty Message means it failed.
/// </summary>
public class UpdateStopListResponseData
{
    [JsonPropertyName("message")]
    public string Message { get; set; }
}
