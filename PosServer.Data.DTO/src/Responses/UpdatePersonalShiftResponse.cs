namespace PosServer.Data.DTO.Responses;

using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer to a shift update.
/// </summary>
public class UpdatePersonalShiftResponse
{
    [JsonPropertyName("data")]
    public UpdatePersonalShiftResponseData Data { get; set; }
}
