namespace PosServer.Data.DTO.Responses;

using Dictionaries.Labels;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with all label templates.
/// </summary>
public class PrintableLabelsResponse
{
    [JsonPropertyName("data")]
    public ResponseWithRecords<PrintableLabel> Data { get; set; }
}
