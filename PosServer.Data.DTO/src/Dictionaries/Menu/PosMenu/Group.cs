namespace PosServer.Data.DTO.Dictionaries.Menu.PosMenu;

using System.Text.Json.Serialization;


/// <summary>
/// Menu group shown to terminals; ParentId is null for a top-level group.
/// </summary>
public class Group
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("parentId")]
    public required Guid? ParentId { get; set; }

    [JsonPropertyName("name")]
    public required string Name { get; set; }

    [JsonPropertyName("image")]
    public required string Image { get; set; }

    [JsonPropertyName("description")]
    public required string Description { get; set; }
}
