namespace PosServer.Data.DTO.Dictionaries.Orders;

using System.Text.Json.Serialization;


/// <summary>
/// State of a server order; serialized by name.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum DocumentState
{
    Process = 0,
}
