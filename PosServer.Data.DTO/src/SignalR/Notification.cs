namespace PosServer.Data.DTO.SignalR;

using Enums.ServerEnums.SignalR;
using System.Text.Json.Serialization;


/// <summary>
/// Notification pushed by the server hub; Content is passed on to terminals as it came.
/// </summary>
public class Notification
{
    [JsonPropertyName("severity")]
    public Severity Severity { get; set; }

    [JsonPropertyName("title")]
    public string Title { get; set; }

    [JsonPropertyName("content")]
    public object Content { get; set; }
}
