namespace PosServer.Data.DTO.Responses;

using Dictionaries.Warehouses;
using DTOs;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with one page of warehouses.
/// </summary>
public class WarehousesResponse
{
    [JsonPropertyName("data")]
    public ResponseWithPaginationData<Warehouse> Data { get; set; }
}
