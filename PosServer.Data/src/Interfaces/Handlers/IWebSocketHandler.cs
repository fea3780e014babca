using System.Net.WebSockets;

namespace PosServer.Data.Interfaces.Handlers;

/// <summary>
/// Serves one terminal web socket connection until it closes.
/// </summary>
public interface IWebSocketHandler
{
    Task HandleWebSocketConnection(WebSocket webSocket);
}
