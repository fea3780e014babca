/*
 * A notification with a Guid, type, importance, sending status and timestamp, plus an optional
 * title and a free-form payload.
 */
namespace PosServer.Data.DTO.Dictionaries.Notifications;

using System.Text.Json.Serialization;
using Enums.PosEnums;
using Enums.PosEnums.SignalR;


public class NotificationInfo
{
    [JsonPropertyName("id")]
    public required Guid Id { get; set; }

    [JsonPropertyName("type")]
    public required NotificationType Type { get; set; }

    [JsonPropertyName("importance")]
    public required Importance Importance { get; set; }

    [JsonPropertyName("sendingStatus")]
    public required SendingStatus SendingStatus { get; set; }

    [JsonPropertyName("dateTime")]
    public required DateTime DateTime { get; set; }

    [JsonPropertyName("title")]
    public string? Title { get; set; }

    /// <summary>
    /// Typed as object, so System.Text.Json writes the payload by its runtime type. When reading,
    /// it yields a JsonElement rather than a specific class.
    /// </summary>
    [JsonPropertyName("data")]
    public object? Data { get; set; }
}
