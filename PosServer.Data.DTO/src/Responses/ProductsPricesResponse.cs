namespace PosServer.Data.DTO.Responses;

using Dictionaries.Menu.Prices;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with one page of product prices.
/// </summary>
public class ProductsPricesResponse
{
    [JsonPropertyName("data")]
    public ResponseWithPaginationData<ProductPrice> Data { get; set; }
}
