namespace PosServer.Data.DTO.Dictionaries.Menu.Products;

using System.Text.Json.Serialization;


/// <summary>
/// How a modifier group is served; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ProductServingType
{
    None = 0,
}
