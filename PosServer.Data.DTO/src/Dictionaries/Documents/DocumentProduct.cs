/*
 * One document line, made of a product Guid and a decimal amount.
 */
namespace PosServer.Data.DTO.Dictionaries.Documents;

using System.Text.Json.Serialization;


public class DocumentProduct
{
    /// <summary>
    /// The JSON key is product_id, not id.
    /// </summary>
    [JsonPropertyName("product_id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("amount")]
    public required decimal Amount { get; set; }
}
