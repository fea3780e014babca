namespace PosServer.Data.DTO.WS.Requests;

using System.Text.Json.Serialization;


/// <summary>
/// Arguments of a registered terminal's authorization call: machine name and sign.
/// </summary>
public class UiAuthorizationRequest
{
    [JsonPropertyName("sign")]
    public required string Sign { get; set; }

    [JsonPropertyName("machineName")]
    public required string MachineName { get; set; }
}
