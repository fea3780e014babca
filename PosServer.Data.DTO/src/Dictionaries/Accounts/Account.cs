namespace PosServer.Data.DTO.Dictionaries.Accounts;

using System.Text.Json.Serialization;


/// <summary>
/// Accounting account named by a document type; identified by its string Ident.
/// </summary>
public class Account
{
    [JsonPropertyName("ident")]
    public required string Ident { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }
}
