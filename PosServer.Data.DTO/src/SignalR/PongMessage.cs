namespace PosServer.Data.DTO.SignalR;

using System.Text.Json.Serialization;


/// <summary>
/// Answer to the server's ping; a record, so logging it prints its members.
/// </summary>
public record PongMessage
{
    [JsonPropertyName("device_id")]
    public required Guid DeviceId { get; init; }

    [JsonPropertyName("client_version")]
    public required string ClientVersion { get; init; }

    [JsonPropertyName("platform")]
    public required string Platform { get; init; }

    [JsonPropertyName("current_time")]
    public required DateTime CurrentTime { get; init; }
}
