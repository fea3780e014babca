namespace PosServer.Data.DTO.Responses.DTOs;

using System.Text.Json.Serialization;


/// <summary>
/// Server answer data holding a list of records.
/// </summary>
public class ResponseWithRecords<T>
{
    [JsonPropertyName("records")]
    public List<T> Records { get; set; }
}
