namespace PosServer.Data.DTO.Responses;

using Dictionaries.Documents;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with all document types.
/// </summary>
public class DocumentTypesResponse
{
    [JsonPropertyName("data")]
    public ResponseWithRecords<DocumentType> Data { get; set; }
}
