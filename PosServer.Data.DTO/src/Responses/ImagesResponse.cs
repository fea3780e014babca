namespace PosServer.Data.DTO.Responses;

using Dictionaries.Menu.Images;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with one page of product images.
/// </summary>
public class ImagesResponse
{
    [JsonPropertyName("data")]
    public ResponseWithPaginationData<ProductImage> Data { get; set; }
}
