namespace PosServer.Data.DTO.Dictionaries.Menu;

using System.Text.Json.Serialization;


/// <summary>
/// Unit kind of a product list item; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum MeasureType
{
    PcsType = 0,
    GramsType = 1,
}
