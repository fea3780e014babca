namespace PosServer.Data.DTO.Responses;

using Dictionaries.Kitchens;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with all kitchens.
/// </summary>
public class KitchensResponse
{
    [JsonPropertyName("data")]
    public ResponseWithRecords<Kitchen> Data { get; set; }
}
