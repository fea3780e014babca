namespace PosServer.Data.DTO.SignalR;

using Enums.ServerEnums.SignalR;
using System.Text.Json.Serialization;


/// <summary>
/// System event pushed by the server hub; Payload holds the id of the changed entity as text.
/// </summary>
public class ServerSystemEvent
{
    [JsonPropertyName("system_event")]
    public SystemEvents SystemEvent { get; set; }

    [JsonPropertyName("payload")]
    public string Payload { get; set; }

    [JsonPropertyName("raised_at")]
    public DateTime RaisedAt { get; set; }
}
