namespace PosServer.Data.DTO.Responses;

using Dictionaries.Menu.Products;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with one page of products.
/// </summary>
public class ProductsResponse
{
    [JsonPropertyName("data")]
    public ResponseWithPaginationData<ProductItem> Data { get; set; }
}
