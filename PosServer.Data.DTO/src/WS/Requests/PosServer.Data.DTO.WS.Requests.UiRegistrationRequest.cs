namespace PosServer.Data.DTO.WS.Requests;

using System.Text.Json.Serialization;


/// <summary>
/// Arguments of a terminal's registration call: machine name, sign and the chosen terminal id.
/// </summary>
public class UiRegistrationRequest
{
    [JsonPropertyName("sign")]
    public required string Sign { get; set; }

    [JsonPropertyName("terminalId")]
    public required Guid TerminalId { get; set; }

    [JsonPropertyName("machineName")]
    public required string MachineName { get; set; }
}
