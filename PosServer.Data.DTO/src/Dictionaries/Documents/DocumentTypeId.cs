namespace PosServer.Data.DTO.Dictionaries.Documents;

using System.Text.Json.Serialization;


/// <summary>
/// Server kind of a document type; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum DocumentTypeId
{
    SendInvoice = 0,
    InventoryBeginning = 1,
    Inventory = 2,
    CoSupplier = 3,
    Customer = 4,
    SendWaybill = 5,
    CoCustomer = 6,
    Production = 7,
}
