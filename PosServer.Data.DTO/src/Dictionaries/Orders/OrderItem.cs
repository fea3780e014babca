namespace PosServer.Data.DTO.Dictionaries.Orders;

using Menu.Images;
using Menu.Products;
using System.Text.Json.Serialization;


/// <summary>
/// Order line from the server; Id is the ordered product, not the line.
/// </summary>
public class OrderItem
{
    [JsonPropertyName("id")]
    public Guid Id { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("amount")]
    public required float Amount { get; set; }

    [JsonPropertyName("price")]
    public required float Price { get; set; }

    [JsonPropertyName("kitchen_name")]
    public string KitchenName { get; set; }

    [JsonPropertyName("kitchen_printer_ident")]
    public string KitchenPrinterIdent { get; set; }

    [JsonPropertyName("sum")]
    public float Sum { get; set; }

    [JsonPropertyName("discount")]
    public float Discount { get; set; }

    [JsonPropertyName("tax_percent")]
    public float TaxPercent { get; set; }

    [JsonPropertyName("product_price_id")]
    public Guid ProductPriceId { get; set; }

    [JsonPropertyName("printable_printer_label_id")]
    public int PrintablePrinterLabelId { get; set; }

    [JsonPropertyName("type")]
    public OrderItemType Type { get; set; }

    [JsonPropertyName("status")]
    public OrderItemStatus Status { get; set; }

    [JsonPropertyName("printing_status")]
    public OrderItemPrintingStatus PrintingStatus { get; set; }

    [JsonPropertyName("barcodes")]
    public List<ProductVariantBarcode> Barcodes { get; set; }

    [JsonPropertyName("print_separate_ext")]
    public bool PrintSeparateExt { get; set; }

    [JsonPropertyName("print_separate")]
    public bool PrintSeparate { get; set; }

    [JsonPropertyName("cost")]
    public float Cost { get; set; }

    [JsonPropertyName("images")]
    public List<Image> Images { get; set; }

    [JsonPropertyName("parent_id")]
    public Guid? ParentId { get; set; }

    [JsonPropertyName("code")]
    public string Code { get; set; }

    [JsonPropertyName("barcode")]
    public string Barcode { get; set; }

    [JsonPropertyName("tax_number")]
    public int TaxNumber { get; set; }

    [JsonPropertyName("mark_code")]
    public string MarkCode { get; set; }

    [JsonPropertyName("mark_type")]
    public ProductMarkType? MarkType { get; set; }

    [JsonPropertyName("src_group_applied")]
    public object SrcGroupApplied { get; set; }

    [JsonPropertyName("group_modifier_split_model")]
    public GroupModifierSplitModel GroupModifierSplitModel { get; set; }

    [JsonPropertyName("owner_id")]
    public Guid OwnerId { get; set; }
}
