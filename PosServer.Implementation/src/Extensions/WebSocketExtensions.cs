/*
 * Sends an object to a WebSocket as one complete UTF-8 text frame. The frame holds a JSON-RPC
 * request built under the given method name, with a new GUID as the request id.
 */
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Get.Component.JsonRpc.Handler;

namespace PosServer.Implementation.Extensions;

internal static class WebSocketExtensions
{
    internal static async Task SendAsync(this WebSocket webSocket, JsonRpcHandler jsonRpcHandler, object data,
        string methodName)
    {
        var requestMessage = jsonRpcHandler.GenerateRequestMessage(methodName, data, Guid.NewGuid()).message;
        var requestMessageBytes = Encoding.UTF8.GetBytes(requestMessage);
        await webSocket.SendAsync(new ArraySegment<byte>(requestMessageBytes), WebSocketMessageType.Text, true, CancellationToken.None);
    }
}
