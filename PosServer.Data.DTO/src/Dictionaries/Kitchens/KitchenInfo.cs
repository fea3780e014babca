/*
 * Extends Kitchen with an address, a printer IP and port, a hoster id and a remote-commands
 * switch.
 */
namespace PosServer.Data.DTO.Dictionaries.Kitchens;

using System.Text.Json.Serialization;


public class KitchenInfo : Kitchen
{
    [JsonPropertyName("address")]
    public string? Address { get; set; }

    [JsonPropertyName("printer_ip_address")]
    public string? Ip { get; set; }

    /// <summary>
    /// Reads as 0 when printer_port is missing, because the property is not nullable.
    /// </summary>
    [JsonPropertyName("printer_port")]
    public int Port { get; set; }

    [JsonPropertyName("hoster_sap_id")]
    public string? HosterSapId { get; set; }

    [JsonPropertyName("is_remote_commands_enabled")]
    public bool IsRemoteCommandsEnabled { get; set; }
}
