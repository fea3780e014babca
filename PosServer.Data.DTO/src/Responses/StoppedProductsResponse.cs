namespace PosServer.Data.DTO.Responses;

using Dictionaries.Menu.StopList;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with the stop list.
/// </summary>
public class StoppedProductsResponse
{
    [JsonPropertyName("data")]
    public ResponseWithRecords<StoppedProduct> Data { get; set; }
}
