namespace PosServer.Data.DTO.Responses;

using Dictionaries.Menu;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with all product lists; the type name keeps the callers' spelling.
/// </summary>
public class ProducstListsResponse
{
    [JsonPropertyName("data")]
    public ResponseWithRecords<ProductsList> Data { get; set; }
}
