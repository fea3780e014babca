namespace PosServer.Data.DTO.UI;

using System.Text.Json;
using System.Text.Json.Serialization;


/// <summary>
/// The terminal UI's app-config.json; keys other than wsUrl are kept in OtherKeys and written back.
/// </summary>
public class UiConfig
{
    [JsonPropertyName("wsUrl")]
    public string WsUrl { get; set; }

    [JsonExtensionData]
    public Dictionary<string, JsonElement> OtherKeys { get; set; }
}
