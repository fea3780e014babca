namespace PosServer.Data.DTO.Enums.ServerEnums.SignalR
{
    /// <summary>
    /// Тип задачи.
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// Инвентаризация.
        /// </summary>
        Inventory,

        /// <summary>
        /// Интернал.
        /// </summary>
        ActOfCooking
    }
}
