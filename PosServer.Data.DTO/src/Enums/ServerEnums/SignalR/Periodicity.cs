namespace PosServer.Data.DTO.Enums.ServerEnums.SignalR
{
    /// <summary>
    /// Периодичность.
    /// </summary>
    public enum Periodicity
    {
        /// <summary>
        /// Сегодня, смена.
        /// </summary>
        Daily,

        /// <summary>
        /// Период.
        /// </summary>
        Permanent
    }
}
