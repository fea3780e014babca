// Stands in for the Zebra printer SDK's Zebra.Sdk.Comm (not served): a raw TCP connection to a label printer.
using System.Net.Sockets;

namespace Zebra.Sdk.Comm;

/// <summary>A connection to a printer.</summary>
public interface Connection
{
    /// <summary>Whether the connection is open.</summary>
    bool Connected { get; }

    /// <summary>Opens the connection; throws ConnectionException when the printer cannot be reached.</summary>
    void Open();

    /// <summary>Sends raw bytes (e.g. ZPL) to the printer.</summary>
    void Write(byte[] data);

    /// <summary>Closes the connection; never throws.</summary>
    void Close();
}

/// <summary>A failure to open or use a printer connection.</summary>
public class ConnectionException : Exception
{
    /// <summary>Creates the exception with its message.</summary>
    public ConnectionException(string message) : base(message)
    {
    }

    /// <summary>Creates the exception with its message and cause.</summary>
    public ConnectionException(string message, Exception innerException) : base(message, innerException)
    {
    }
}

/// <summary>A TCP connection to a printer's raw port (usually 9100).</summary>
public class TcpConnection : Connection
{
    private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(5);
    private const int WriteTimeoutMs = 10000;

    private readonly string _address;
    private readonly int _port;
    private TcpClient _client;

    /// <summary>Describes the connection; nothing is opened yet.</summary>
    public TcpConnection(string address, int port)
    {
        _address = address;
        _port = port;
    }

    /// <inheritdoc />
    public bool Connected => _client?.Connected == true;

    /// <inheritdoc />
    public void Open()
    {
        if (Connected)
            return;
        Close();
        var client = new TcpClient();
        try
        {
            using var timeout = new CancellationTokenSource(ConnectTimeout);
            client.ConnectAsync(_address, _port, timeout.Token).AsTask().GetAwaiter().GetResult();
            client.SendTimeout = WriteTimeoutMs;
            _client = client;
        }
        catch (Exception ex)
        {
            client.Dispose();
            var reason = ex is OperationCanceledException ? $"no answer within {ConnectTimeout.TotalSeconds:0} s" : ex.Message;
            throw new ConnectionException($"Could not connect to printer {_address}:{_port}: {reason}", ex);
        }
    }

    /// <inheritdoc />
    public void Write(byte[] data)
    {
        ArgumentNullException.ThrowIfNull(data);
        if (!Connected)
            throw new ConnectionException($"The connection to printer {_address}:{_port} is not open.");
        try
        {
            var stream = _client.GetStream();
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }
        catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException or InvalidOperationException)
        {
            throw new ConnectionException($"Could not write to printer {_address}:{_port}: {ex.Message}", ex);
        }
    }

    /// <inheritdoc />
    public void Close()
    {
        var client = _client;
        _client = null;
        if (client == null)
            return;
        try
        {
            if (client.Connected)
                client.Client.Shutdown(SocketShutdown.Send);
        }
        catch (Exception)
        {
            // Closing must never throw; the socket is disposed below either way.
        }
        finally
        {
            client.Dispose();
        }
    }
}
