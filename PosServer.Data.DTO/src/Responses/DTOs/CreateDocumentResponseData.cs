namespace PosServer.Data.DTO.Responses.DTOs;

using System.Text.Json.Serialization;


/// <summary>
/// Answer data of a posted document; Id is the server's id of it, null when none was given.
/// </summary>
public class CreateDocumentResponseData
{
    [JsonPropertyName("id")]
    public Guid? Id { get; set; }
}
