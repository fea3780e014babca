namespace PosServer.Data.DTO.Requests;

using Dictionaries.Menu.StopList;
using System.Text.Json.Serialization;


/// <summary>
/// Replaces the server's stop list with the given products.
/// </summary>
public class UpdateStopListRequest
{
    [JsonPropertyName("stopped_products")]
    public required List<StoppedProduct> StoppedProducts { get; set; }
}
