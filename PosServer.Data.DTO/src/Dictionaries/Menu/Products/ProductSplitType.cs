namespace PosServer.Data.DTO.Dictionaries.Menu.Products;

using System.Text.Json.Serialization;


/// <summary>
/// How a modifier group's price is split; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ProductSplitType
{
    Averaging = 0,
}
