namespace PosServer.Data.DTO.Responses;

using Dictionaries.Menu;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with all product lists.
/// </summary>
public class ProductsListsResponse
{
    [JsonPropertyName("data")]
    public ResponseWithRecords<ProductsList> Data { get; set; }
}
