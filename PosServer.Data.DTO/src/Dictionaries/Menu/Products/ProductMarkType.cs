namespace PosServer.Data.DTO.Dictionaries.Menu.Products;

using System.Text.Json.Serialization;


/// <summary>
/// Marking kind of a product; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ProductMarkType
{
    Alcohol = 0,
}
