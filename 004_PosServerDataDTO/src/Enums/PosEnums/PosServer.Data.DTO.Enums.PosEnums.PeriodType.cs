namespace PosServer.Data.DTO.Enums.PosEnums;


// Периоды 09-12, 12-15, 15-18, 18-21
public enum PeriodType
{
    /// <summary>
    /// Names encode hour ranges; order follows time of day.
    /// </summary>
    TP0912 = 0,
    TP1215 = 1,
    TP1518 = 2,
    TP1821 = 3
}
