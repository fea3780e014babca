/*
 * A personal work session for one employee. It holds the session Guid, open and close times, and
 * its sending status.
 */
namespace PosServer.Data.DTO.Dictionaries.Employees;

using System.Text.Json.Serialization;
using Enums.PosEnums;


public class PersonalSessionInfo
{
    [JsonPropertyName("sessionId")]
    public Guid? SessionId { get; set; }

    [JsonPropertyName("employeeId")]
    public Guid EmployeeId { get; set; }

    [JsonPropertyName("openAt")]
    public DateTime OpenAt { get; set; }

    /// <summary>
    /// Nullable, unlike OpenAt. The property is named CloseAt, but the JSON key is closedAt.
    /// </summary>
    [JsonPropertyName("closedAt")]
    public DateTime? CloseAt { get; set; }

    [JsonPropertyName("status")]
    public SendingStatus Status { get; set; }
}
