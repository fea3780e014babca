namespace PosServer.Data.DTO.Enums.PosEnums;


/// <summary>
/// Has no string converter, so it serializes as a number.
/// </summary>
public enum DocumentCreationType
{
    BeforeSessionCloses = 0,
    Manually = 1,
    Quest = 2,
    DailyQuest = 3,
    MonthlyQuest = 4,
}
