namespace PosServer.Data.DTO.Dictionaries.Employees;

using System.Text.Json.Serialization;


/// <summary>
/// Employee from the server; PinCode may be empty when no pin has been set.
/// </summary>
public class Employee
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("pin_code")]
    public string PinCode { get; set; }
}
