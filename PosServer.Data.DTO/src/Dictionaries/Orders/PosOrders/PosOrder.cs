/*
 * An order held on the point of sale. It has a status, an int external id and an optional linked
 * document. It also has creation and collect-before times and its items.
 */
namespace PosServer.Data.DTO.Dictionaries.Orders.PosOrders;

using System.Text.Json.Serialization;
using Enums.PosEnums;
using Enums.ServerEnums;


public class PosOrder
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("orderStatus")]
    public required OrderStatus OrderStatus { get; set; }

    [JsonPropertyName("externalId")]
    public required int ExternalId { get; set; }

    /// <summary>
    /// Nullable, so an order with no linked document has no value here.
    /// </summary>
    [JsonPropertyName("documentId")]
    public Guid? DocumentId { get; set; }

    [JsonPropertyName("createdAt")]
    public required DateTime CreatedAt { get; set; }

    [JsonPropertyName("collectBefore")]
    public required DateTime CollectBefore { get; set; }

    /// <summary>
    /// Required, so incoming JSON must contain the items key.
    /// </summary>
    [JsonPropertyName("items")]
    public required List<PosOrderItem> Items { get; set; }
}
