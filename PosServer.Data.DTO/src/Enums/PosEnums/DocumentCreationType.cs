/*
 * Document creation sources. With no converter attribute, System.Text.Json writes them as numbers
 * unless the options add one.
 */
namespace PosServer.Data.DTO.Enums.PosEnums;


public enum DocumentCreationType
{
    ControlInventory = 0,
    FromUI = 1,
    ActOfCooking = 2,
    DailyQuest = 3,
    WeeklyQuest = 4,
}
