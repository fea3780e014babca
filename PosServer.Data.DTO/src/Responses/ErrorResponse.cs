namespace PosServer.Data.DTO.Responses;

using System.Text.Json.Serialization;


/// <summary>
/// Error answer of the server; Errors maps a field name to its messages and may be null.
/// </summary>
public class ErrorResponse
{
    [JsonPropertyName("message")]
    public string Message { get; set; }

    [JsonPropertyName("errors")]
    public Dictionary<string, string[]> Errors { get; set; }
}
