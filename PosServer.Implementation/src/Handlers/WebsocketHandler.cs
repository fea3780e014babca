/*
 * Serves WebSocket connections from external devices over JSON-RPC. Each connection gets a new id,
 * and each text message is read in full. A message is then handled as a request or stored as a
 * reply to a request the server sent earlier. A device must first call "registration" or
 * "authorization" with a machine name and a SHA-1 sign; only after that is it added to
 * ExternalConnections and allowed to call other methods. Replies are kept in CallBackDataList,
 * keyed by request id. GetCallBackDataAsync polls that list, and a timer prunes it. These
 * collections and the timer are static, so every instance shares them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Get.Component.JsonRpc.Handler;
using Get.Component.JsonRpc.Messages;
using Microsoft.AspNetCore.Connections;
using PosEnums = PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Exceptions;
using PosServer.Data.DTO.Interfaces;
using PosServer.Data.DTO.WS;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Core;

namespace PosServer.Implementation.Handlers
{
    public class WebsocketHandler : IWebSocketHandler, IDisposable
    {
        /// <summary>
        /// Подключения к сокетам внешних оборудований
        /// </summary>
        public static ConcurrentDictionary<Guid, IConnectionInfo> ExternalConnections { get; } = new();

        /// <summary>
        /// Таймер удаления просроченных данных полученных ответов внешних оборудований
        /// </summary>
        private static Timer DeleteOldCallBacksTimer { get; } = new(DeleteOldCallBacks, null, TimeSpan.FromMinutes(10),
            TimeSpan.FromMinutes(10));

        /// <summary>
        /// Список полученных ответов внешних оборудований
        /// </summary>
        private static ConcurrentDictionary<Guid, (object Data, DateTime Time)> CallBackDataList { get; } = new();

        private readonly ILogService Log;
        private readonly JsonRpcHandler JsonRpcHandler;
        /// <summary>
        /// Default options, so property names are matched case-sensitively when
        /// GetCallBackDataAsync deserializes a reply.
        /// </summary>
        private readonly System.Text.Json.JsonSerializerOptions _jsonSerializerOptions;

        public WebsocketHandler(ILogService log, JsonRpcHandler jsonRpcHandler)
        {
            Log = log;
            JsonRpcHandler = jsonRpcHandler;
            _jsonSerializerOptions = new System.Text.Json.JsonSerializerOptions();
        }


        /// <summary>
        /// Keeps the connections whose Type equals the given type and casts each one to T. The cast
        /// throws if a matching connection is not a T. The result is a separate dictionary, so
        /// later changes to ExternalConnections do not show in it.
        /// </summary>
        public static Dictionary<Guid, T> GetExternalConnections<T>(PosEnums.ConnectionType type) where T : IConnectionInfo
        {
            return ExternalConnections.Where(x => x.Value.Type.Equals(type))
                .Select(x => (x.Key, (T)x.Value))
                .ToDictionary();
        }

        /// <summary>
        /// Обработка входящего подключения внешних устройств и дальнейшее ожидание и отправка данных для него в соответствующую функцию
        /// </summary>
        /// <param name="webSocket"></param>
        public async Task HandleWebSocketConnection(WebSocket webSocket)
        {
            // The id exists only for this call. It becomes the ExternalConnections key once the
            // device registers or authorizes, and the finally block removes it.
            var connectionId = Guid.NewGuid();
            try
            {
                // This 4 KB buffer is reused for every read, so larger messages are put together
                // from several reads below.
                var buffer = new byte[1024 * 4];
                var isNeedDisconnect = false;

                while (webSocket.State == WebSocketState.Open)
                {
                    var result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    // Completes the close handshake the device started and ends handling; the
                    // finally block still removes the connection.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closing",
                            CancellationToken.None);
                        return;
                    }

                    // A binary frame ends handling without closing the socket, although the
                    // connection is still removed.
                    if (result.MessageType != WebSocketMessageType.Text)
                        return;

                    var messageBuilder = new StringBuilder();
                    messageBuilder.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    // Keeps reading until EndOfMessage, appending each chunk. Each read fills at
                    // most 4096 bytes, so a 10,000-byte message needs at least three reads.
                    while (!result.EndOfMessage)
                    {
                        result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        messageBuilder.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    }

                    var requestJson = messageBuilder.ToString();
                    Log.Info("Received: " + requestJson);

                    // Any text containing "method" anywhere, even inside a value, is treated as a
                    // request. Everything else is treated as a reply to a server request.
                    if (requestJson.Contains("method"))
                    {
                        (bool IsNeedDisconnect, string FinishedMessage) resultRequest = await ProcessRequestMessage(webSocket, connectionId, requestJson);
                        isNeedDisconnect = resultRequest.IsNeedDisconnect;
                        string requestResultJson = resultRequest.FinishedMessage;
                        Log.Info("Answered: " + requestResultJson);
                        byte[] requestResultJsonBytes = Encoding.UTF8.GetBytes(requestResultJson);
                        await webSocket.SendAsync(new ArraySegment<byte>(requestResultJsonBytes),
                            WebSocketMessageType.Text, true, CancellationToken.None);

                        // Throwing here goes to the general catch, which closes the socket with
                        // InternalServerError. By then the error response has already been sent.
                        if (isNeedDisconnect)
                            throw new Exception("isNeedDisconnect");
                    }
                    else
                    {
                        (Guid requestId, object data, JsonRpcError error) response = JsonRpcHandler.GetResponseInfo(requestJson);
                        // If a reply is already stored under this id, the new one is dropped, so
                        // the first reply for an id is kept.
                        if (!CallBackDataList.ContainsKey(response.requestId))
                        {
                            // External answer to server request;
                            CallBackDataList.TryAdd(response.requestId, (response.data, DateTime.Now));
                        }

                        continue;
                    }
                }
            }
            catch (ConnectionAbortedException e)
            {
                // Only the message is logged, and the socket is not closed here.
                Log.Error(e.Message);
            }
            catch (RequestException e)
            {
                Log.Error(e);

                // Closes only if the socket is still open, using InvalidPayloadData and the
                // exception message as the close reason.
                if (webSocket.State == WebSocketState.Open)
                    await webSocket.CloseAsync(WebSocketCloseStatus.InvalidPayloadData,
                        e.Message,
                        CancellationToken.None);
            }
            catch (Exception e)
            {
                Log.Error(e);

                if (webSocket.State == WebSocketState.Open)
                    await webSocket.CloseAsync(WebSocketCloseStatus.InternalServerError, "Error occurred",
                        CancellationToken.None);
            }
            finally
            {
                // A connection that has ended is no longer one to send to.
                ExternalConnections.TryRemove(connectionId, out _);
            }
        }

        /// <summary>
        /// Парсинг и отправка данных полученных от внешнего оборудования в соответствующую функцию
        /// </summary>
        /// <param name="webSocket"></param>
        /// <param name="connectionId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private async Task<(bool isNeedDisconnect, string finishedMessage)> ProcessRequestMessage(WebSocket webSocket, Guid connectionId,
            string message)
        {
            // Stays Guid.Empty if GetRequestInfo throws, so the error response then carries an
            // empty id.
            var requestId = Guid.Empty;
            var isNeedDisconnect = false;
            string finishedMessage;

            try
            {
                // External request to server
                (Guid requestId, string method, object parameters) request = JsonRpcHandler.GetRequestInfo(message);
                requestId = request.requestId;
                var method = request.method;
                var parameters = request.parameters;

                // Method names are compared ordinally and case-sensitively.
                if (method.Equals("registration"))
                {
                    if (parameters is not System.Text.Json.JsonElement registrationData)
                        throw new RequestException("Incorrect registration data");

                    // terminalId must be present and must parse as a GUID, but its value is not
                    // used after this check.
                    if (!registrationData.TryGetProperty("terminalId", out var terminalIdProperty) ||
                        !terminalIdProperty.TryGetGuid(out _))
                        throw new RequestException("Incorrect param \"terminalId\"");

                    if (!registrationData.TryGetProperty("machineName", out var machineNameProperty))
                        throw new RequestException("Incorrect param \"machineName\"");

                    if (!registrationData.TryGetProperty("sign", out var signProperty))
                        throw new RequestException("Incorrect param \"sign\"");

                    // GetString throws for a property that is not a JSON string. The catch below
                    // turns that into an error response without marking the connection for
                    // disconnection.
                    var machineName = machineNameProperty.GetString()!;
                    var actualSign = signProperty.GetString()!;
                    // The expected sign is the uppercase hex SHA-1, 40 characters long, of the
                    // UTF-8 bytes of machineName followed by CoreData.CheckString. The comparison
                    // below ignores case, so a lowercase hex sign also matches.
                    string expectedSign = Convert.ToHexString(
                        System.Security.Cryptography.SHA1.HashData(
                            Encoding.UTF8.GetBytes(machineName + CoreData.CheckString)));

                    // An empty machine name, an empty sign or a mismatch marks the connection for
                    // disconnection. The caller sends the error response first and then closes the
                    // socket.
                    if (string.IsNullOrEmpty(machineNameProperty.GetString()) ||
                        string.IsNullOrEmpty(actualSign) ||
                        !actualSign.Equals(expectedSign, StringComparison.OrdinalIgnoreCase))
                    {
                        isNeedDisconnect = true;
                        throw new RequestException("Incorrect param \"sign\"");
                    }

                    // If this connection registers again, the existing entry is kept, because
                    // TryAdd does not overwrite.
                    TerminalConnection connection = new(connectionId, webSocket);
                    ExternalConnections.TryAdd(connectionId, connection);
                    JsonRpcHandler.SetConnectionId(connectionId);
                }
                else if (method.Equals("authorization"))
                {
                    // Same checks as registration, except that terminalId is not required.
                    if (parameters is not System.Text.Json.JsonElement authorizationData)
                        throw new RequestException("Incorrect authorization data");

                    if (!authorizationData.TryGetProperty("machineName", out var machineNameProperty))
                        throw new RequestException("Incorrect param \"machineName\"");

                    if (!authorizationData.TryGetProperty("sign", out var signProperty))
                        throw new RequestException("Incorrect param \"sign\"");

                    var machineName = machineNameProperty.GetString()!;
                    var actualSign = signProperty.GetString()!;
                    string expectedSign = Convert.ToHexString(
                        System.Security.Cryptography.SHA1.HashData(
                            Encoding.UTF8.GetBytes(machineName + CoreData.CheckString)));

                    if (string.IsNullOrEmpty(machineNameProperty.GetString()) ||
                        string.IsNullOrEmpty(actualSign) ||
                        !actualSign.Equals(expectedSign, StringComparison.OrdinalIgnoreCase))
                    {
                        isNeedDisconnect = true;
                        throw new RequestException("Incorrect param \"sign\"");
                    }

                    TerminalConnection connection = new(connectionId, webSocket);
                    ExternalConnections.TryAdd(connectionId, connection);
                    JsonRpcHandler.SetConnectionId(connectionId);
                }
                else
                {
                    // Any other method is refused, with disconnection, unless this connection has
                    // already passed registration or authorization.
                    if (!ExternalConnections.ContainsKey(connectionId))
                    {
                        isNeedDisconnect = true;
                        throw new RequestException("Unauthorized or unknow connection.");
                    }

                    JsonRpcHandler.SetConnectionId(connectionId);
                }

                // Registration and authorization also reach this point after their checks, so
                // JsonRpcHandler processes every accepted request, including those two.
                finishedMessage =
                    await JsonRpcHandler.ProcessMessageAsync(requestId, method, parameters);
            }
            catch (Exception requestException)
            {
                // Every failure, a sign mismatch included, becomes a JSON-RPC error with the
                // InternalError code. The error uses the inner exception's message when there is
                // one.
                finishedMessage = JsonRpcHandler.CreateErrorResponse(requestId,
                    requestException.InnerException != null
                        ? requestException.InnerException.Message
                        : requestException.Message, (int)PosEnums.RpcErrorCode.InternalError);
            }

            return (isNeedDisconnect, finishedMessage);
        }

        /// <summary>
        /// Удаление имеющихся ответов внешнего оборудования старее 1 часа
        /// </summary>
        /// <param name="state"></param>
        private static void DeleteOldCallBacks(object? state)
        {
            try
            {
                // Runs on the shared timer every ten minutes.
                if (CallBackDataList == null || CallBackDataList.IsEmpty) return;

                // Selects entries whose stored time plus one hour is before now. A reply stored 61
                // minutes ago is removed; one stored 59 minutes ago stays until a later tick. A
                // reply therefore lives between one hour and about seventy minutes.
                var oldData = CallBackDataList.Where(x => x.Value.Time.AddHours(1) < DateTime.Now).ToList();
                if (oldData == null || oldData.Count < 0) return;

                foreach (var pair in oldData)
                    CallBackDataList.TryRemove(pair.Key, out _);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ожидание ответа от внешнего оборудования в течение заданного количества секунд
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="awaitingCallBackSeconds"></param>
        /// <returns></returns>
        public async Task<T?> GetCallBackDataAsync<T>(Guid requestId, int awaitingCallBackSeconds = 20)
        {
            // Checks CallBackDataList every 500 ms until a reply for requestId appears or
            // awaitingCallBackSeconds pass, which is about 40 checks with the default of 20. A
            // reply is removed as soon as it is read, so only one waiting caller receives it.
            var startRequestTime = DateTime.Now;
            (object Data, DateTime Time)? callBackData = null;

            do
            {
                // The delay comes before the first check, so even a reply that is already stored
                // takes at least 500 ms to return.
                await Task.Delay(500);

                if (CallBackDataList.TryGetValue(requestId, out var callBack))
                {
                    Log.Info($"Callback {requestId} received.");
                    CallBackDataList.TryRemove(requestId, out _);
                    callBackData = callBack;
                    break;
                }
            } while (callBackData?.Data == null && startRequestTime.AddSeconds(awaitingCallBackSeconds) > DateTime.Now);

            // Returns default(T) on timeout or when the stored reply data is null.
            if (callBackData?.Data == null) return default;

            // Replies parsed from JSON are stored as JsonElement and are deserialized into T here.
            // Any other stored object is cast directly, and the cast throws if the type does not
            // match.
            if (callBackData?.Data is System.Text.Json.JsonElement data)
            {
                return System.Text.Json.JsonSerializer.Deserialize<T>(data, _jsonSerializerOptions);
            }

            return (T?) callBackData?.Data;
        }

        /// <summary>
        /// Because the connections, the replies and the timer are static, disposing any one
        /// instance affects all of them. It starts closing every open external socket without
        /// awaiting, clears the shared state and stops pruning.
        /// </summary>
        public void Dispose()
        {
            foreach (var connection in ExternalConnections)
            {
                if (connection.Value.WebSocket.State == WebSocketState.Open)
                    connection.Value.WebSocket.CloseAsync(WebSocketCloseStatus.InternalServerError, "Error occurred", CancellationToken.None).ConfigureAwait(false);
            }

            ExternalConnections.Clear();
            CallBackDataList.Clear();
            // The timer is static and read-only, so once it is disposed, pruning does not resume
            // for any instance in this process.
            DeleteOldCallBacksTimer?.Dispose();
        }
    }
}
