namespace PosServer.Data.DTO.Requests;

using System.Text.Json.Serialization;


/// <summary>
/// Opens or closes an employee's shift on the server; CloseDate is null while the shift is open.
/// </summary>
public class UpdatePersonalShiftRequest
{
    [JsonPropertyName("open_date")]
    public required DateTime OpenDate { get; set; }

    [JsonPropertyName("close_date")]
    public required DateTime? CloseDate { get; set; }
}
