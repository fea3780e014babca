using PosServer.Data.DTO.Enums.PosEnums;
using System;
using System.Net.WebSockets;

namespace PosServer.Data.DTO.Interfaces
{
    /// <summary>
    /// Информации о подключении.
    /// </summary>
    public interface IConnectionInfo
    {
        /// <summary>
        /// Id подключения.
        /// </summary>
        Guid ConnectionId { get; }

        /// <summary>
        /// Тип подключения.
        /// </summary>
        ConnectionType Type { get; }

        /// <summary>
        /// Вебсокет.
        /// </summary>
        WebSocket WebSocket { get; }
    }
}
