namespace PosServer.Data.DTO.Dictionaries.Menu;

using System.Text.Json.Serialization;


/// <summary>
/// Kind of a product in a product list; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ProductListType
{
    Dish = 0,
}
