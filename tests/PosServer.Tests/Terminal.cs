using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading.Channels;

namespace PosServer.Tests;

/// <summary>An error reply of the module.</summary>
public sealed class RpcException(int code, string message) : Exception(message)
{
    public int Code { get; } = code;
}

/// <summary>A terminal's side of the web socket: JSON-RPC calls with GUID ids, and the pushes it receives.</summary>
public sealed class Terminal : IAsyncDisposable
{
    private readonly ClientWebSocket _socket = new();
    private readonly ConcurrentDictionary<string, TaskCompletionSource<JsonElement>> _pending = new();
    private readonly Channel<JsonElement> _pushes = Channel.CreateUnbounded<JsonElement>();

    private readonly TaskCompletionSource _closed = new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>Completes when the module ends the connection.</summary>
    public Task Closed => _closed.Task;

    public static async Task<Terminal> ConnectAsync(string url)
    {
        var terminal = new Terminal();
        await terminal._socket.ConnectAsync(new Uri(url), CancellationToken.None);
        _ = terminal.ReceiveAsync();
        return terminal;
    }

    public async Task<JsonElement> CallAsync(string method, object parameters = null)
    {
        var id = Guid.NewGuid().ToString();
        var reply = new TaskCompletionSource<JsonElement>(TaskCreationOptions.RunContinuationsAsynchronously);
        _pending[id] = reply;
        await SendAsync(new { jsonrpc = "2.0", id, method, @params = parameters ?? new { } });
        var message = await reply.Task.WaitAsync(TimeSpan.FromSeconds(60));
        if (message.TryGetProperty("error", out var error))
            throw new RpcException(error.GetProperty("code").GetInt32(), error.GetProperty("message").GetString());
        return message.GetProperty("result");
    }

    public Task SendAsync(object message) => _socket.SendAsync(JsonSerializer.SerializeToUtf8Bytes(message),
        WebSocketMessageType.Text, true, CancellationToken.None);

    /// <summary>The next push of the given method (others are skipped).</summary>
    public async Task<JsonElement> NextPushAsync(string method, int seconds = 30)
    {
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(seconds));
        while (true)
        {
            var push = await _pushes.Reader.ReadAsync(timeout.Token);
            if (push.GetProperty("method").GetString() == method)
                return push;
        }
    }

    private async Task ReceiveAsync()
    {
        var buffer = new byte[1 << 16];
        try
        {
            while (true)
            {
                using var text = new MemoryStream();
                WebSocketReceiveResult result;
                do
                {
                    result = await _socket.ReceiveAsync(buffer, CancellationToken.None);
                    text.Write(buffer, 0, result.Count);
                } while (!result.EndOfMessage);
                if (result.MessageType == WebSocketMessageType.Close)
                    break;
                var message = JsonDocument.Parse(Encoding.UTF8.GetString(text.ToArray())).RootElement.Clone();
                if (message.TryGetProperty("method", out _))
                    _pushes.Writer.TryWrite(message);
                else if (_pending.TryRemove(message.GetProperty("id").ToString(), out var reply))
                    reply.TrySetResult(message);
            }
        }
        catch (WebSocketException) { }
        _closed.TrySetResult();
        foreach (var reply in _pending.Values)
            reply.TrySetException(new WebSocketException("The module closed the connection."));
    }

    public async ValueTask DisposeAsync()
    {
        if (_socket.State == WebSocketState.Open)
            await _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
        _socket.Dispose();
    }
}
