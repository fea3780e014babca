using System.Text.Json.Serialization;

namespace PosServer.Data.DTO.Enums.ServerEnums
{
    /// <summary>
    /// Назначение документа.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum DocumentPurpose
    {
        /// <summary>
        /// Недостача и списание.
        /// </summary>
        Unknow,

        /// <summary>
        /// Списание.
        /// </summary>
        ActOfDebiting,

        /// <summary>
        /// Акт готовки.
        /// </summary>
        ActOfCooking,

        /// <summary>
        /// Инвентаризация.
        /// </summary>
        Inventory,

        /// <summary>
        /// Перемещения.
        /// </summary>
        Movement
    }
}
