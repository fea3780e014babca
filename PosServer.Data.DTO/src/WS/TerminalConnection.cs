namespace PosServer.Data.DTO.WS;

using Enums.PosEnums;
using Interfaces;
using System.Net.WebSockets;


/// <summary>
/// Web socket connection of a terminal; not serialized, so it carries no JSON names.
/// </summary>
public class TerminalConnection : IConnectionInfo
{
    public TerminalConnection(Guid connectionId, WebSocket webSocket)
    {
        ConnectionId = connectionId;
        WebSocket = webSocket;
    }

    public Guid ConnectionId { get; }

    public ConnectionType Type => ConnectionType.Terminal;

    public WebSocket WebSocket { get; }
}
