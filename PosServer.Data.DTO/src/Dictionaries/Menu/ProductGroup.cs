namespace PosServer.Data.DTO.Dictionaries.Menu;

using System.Text.Json.Serialization;


/// <summary>
/// Use of a product list item; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum ProductGroup
{
    Use = 0,
}
