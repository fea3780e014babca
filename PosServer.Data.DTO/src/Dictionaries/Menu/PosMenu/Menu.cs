/*
 * A named menu with a Guid, an int external id, and default and enabled flags. It also holds its
 * required lists of products and groups.
 */
namespace PosServer.Data.DTO.Dictionaries.Menu.PosMenu;

using System.Text.Json.Serialization;


public class Menu
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    /// <summary>
    /// A required int, separate from the Guid Id above.
    /// </summary>
    [JsonPropertyName("externalId")]
    public required int ExternalId { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("isDefault")]
    public required bool IsDefault { get; set; }

    [JsonPropertyName("isEnabled")]
    public required bool IsEnabled { get; set; }

    [JsonPropertyName("products")]
    public required List<Product> Products { get; set; }

    [JsonPropertyName("groups")]
    public required List<Group> Groups { get; set; }
}
