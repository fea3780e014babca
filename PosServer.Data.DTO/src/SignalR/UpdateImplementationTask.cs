namespace PosServer.Data.DTO.SignalR;

using System.Text.Json.Serialization;


/// <summary>
/// Update order pushed by the server hub; Version travels as text such as "1.2.3".
/// </summary>
public class UpdateImplementationTask
{
    [JsonPropertyName("version")]
    public Version Version { get; set; }
}
