namespace PosServer.Data.DTO.Responses;

using Dictionaries.Kitchens;
using System.Text.Json.Serialization;


/// <summary>
/// Server answer with the kitchen of a terminal.
/// </summary>
public class KitchenByIdResponse
{
    [JsonPropertyName("data")]
    public KitchenInfo Data { get; set; }
}
