namespace PosServer.Data.DTO.Responses;

using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer to a stop list update.
/// </summary>
public class UpdateStopListResponse
{
    [JsonPropertyName("data")]
    public UpdateStopListResponseData Data { get; set; }
}
