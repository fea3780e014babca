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
        Unknown,

        /// <summary>
        /// Списание.
        /// </summary>
        ActOfDebiting,

        /// <summary>
        /// Акт готовки.
        /// </summary>
        Selling,

        /// <summary>
        /// Инвентаризация.
        /// </summary>
        ShipmentFromStorage,

        /// <summary>
        /// Перемещения.
        /// </summary>
        ShipmentToProduction,

        /// <summary>
        /// Не задано (значение по умолчанию параметров терминала).
        /// </summary>
        None = -1
    }
}
