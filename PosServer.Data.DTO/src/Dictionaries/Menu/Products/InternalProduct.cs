/*
 * A product reference with printable and exportable flags and an optional amount.
 */
namespace PosServer.Data.DTO.Dictionaries.Menu.Products;

using System.Text.Json.Serialization;


public class InternalProduct
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("printable")]
    public required bool Printable { get; set; }

    [JsonPropertyName("exportable")]
    public required bool Exportable { get; set; }

    /// <summary>
    /// Nullable, so a missing amount stays null rather than 0.
    /// </summary>
    [JsonPropertyName("amount")]
    public decimal? Amount { get; set; }
}
