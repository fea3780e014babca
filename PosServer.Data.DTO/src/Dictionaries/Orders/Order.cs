namespace PosServer.Data.DTO.Dictionaries.Orders;

using System.Text.Json.Serialization;


/// <summary>
/// Order from the server; ExternalId is the integer order number.
/// </summary>
public class Order
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("external_id")]
    public required int ExternalId { get; set; }

    [JsonPropertyName("created_at")]
    public required DateTime CreatedAt { get; set; }

    [JsonPropertyName("collect_before")]
    public required DateTime CollectBefore { get; set; }

    [JsonPropertyName("items")]
    public required List<OrderItem> Items { get; set; }

    [JsonPropertyName("city_order")]
    public int CityOrder { get; set; }

    [JsonPropertyName("visitors_count")]
    public int VisitorsCount { get; set; }

    [JsonPropertyName("state")]
    public DocumentState State { get; set; }

    [JsonPropertyName("sum")]
    public float Sum { get; set; }

    [JsonPropertyName("discount")]
    public float Discount { get; set; }

    [JsonPropertyName("discount_percent")]
    public float DiscountPercent { get; set; }

    [JsonPropertyName("tip")]
    public float Tip { get; set; }

    [JsonPropertyName("sum_total")]
    public float SumTotal { get; set; }

    [JsonPropertyName("customer_name")]
    public string CustomerName { get; set; }

    [JsonPropertyName("customer_id")]
    public Guid? CustomerId { get; set; }

    [JsonPropertyName("customer_source")]
    public string CustomerSource { get; set; }

    [JsonPropertyName("customer_code")]
    public string CustomerCode { get; set; }

    [JsonPropertyName("customer_card")]
    public string CustomerCard { get; set; }

    [JsonPropertyName("comment")]
    public string Comment { get; set; }

    [JsonPropertyName("customer_location")]
    public string CustomerLocation { get; set; }

    [JsonPropertyName("phone")]
    public string Phone { get; set; }

    [JsonPropertyName("guests")]
    public object Guests { get; set; }

    [JsonPropertyName("payments")]
    public object Payments { get; set; }
}
