/*
 * A stopped product, recorded as a product Guid and the time it was stopped.
 */
namespace PosServer.Data.DTO.Dictionaries.Menu.StopList;

using System.Text.Json.Serialization;


public class StoppedProduct
{
    [JsonPropertyName("product_id")]
    public Guid ProductId { get; set; }

    [JsonPropertyName("stopped_at")]
    public DateTime StoppedAtUtc { get; set; }
}
