namespace PosServer.Data.DTO.Enums.PosEnums;


// Периоды 09-12, 12-15, 15-18, 18-21
public enum PeriodType
{
    /// <summary>
    /// Order follows time of day, one member per hour range above.
    /// </summary>
    Morning = 0,
    Noon = 1,
    Evening = 2,
    LateEvening = 3
}
