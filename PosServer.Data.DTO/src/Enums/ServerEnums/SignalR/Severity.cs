using System.Text.Json.Serialization;

namespace PosServer.Data.DTO.Enums.ServerEnums.SignalR
{
    /// <summary>
    /// Важность связанные с системами событиями.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum Severity
    {
        /// <summary>
        /// Низкая.
        /// </summary>
        NonCritical,
        
        /// <summary>
        /// Высокая.
        /// </summary>
        HighImportance,

        /// <summary>
        /// Критическая.
        /// </summary>
        TopLevelCritical
    }
}
