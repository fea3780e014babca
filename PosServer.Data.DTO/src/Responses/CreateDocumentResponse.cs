namespace PosServer.Data.DTO.Responses;

using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer to a posted document.
/// </summary>
public class CreateDocumentResponse
{
    [JsonPropertyName("data")]
    public CreateDocumentResponseData Data { get; set; }
}
