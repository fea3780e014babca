namespace PosServer.Data.DTO.Repository;

using Dictionaries.Employees;
using System.Text.Json.Serialization;


/// <summary>
/// An employee's shifts on a terminal: the open one and those not yet sent to the server.
/// </summary>
public class PersonalSessionEntity
{
    [JsonPropertyName("terminalId")]
    public Guid TerminalId { get; set; }

    [JsonPropertyName("employeedId")]
    public Guid EmployeeId { get; set; }

    [JsonPropertyName("currentSession")]
    public PersonalSessionInfo CurrentSession { get; set; }

    [JsonPropertyName("notSendedSessions")]
    public List<PersonalSessionInfo> NotSendedSessions { get; set; }
}
