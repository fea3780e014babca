// Stands in for the Zebra label printer: a raw TCP port (like the printer's 9100) that keeps every payload it receives.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PosServer.StandIn;

/// <summary>Listens on 127.0.0.1:StandIn:PrinterPort; the bytes of one connection are one printed payload.</summary>
public sealed class PrinterListener(IConfiguration configuration, ILogger<PrinterListener> logger) : BackgroundService
{
    private readonly List<Payload> _payloads = [];
    private int _lastId;

    /// <summary>What the printer received, text decoded as windows-1251 (the module's encoding).</summary>
    public List<object> Snapshot()
    {
        var encoding = Encoding.GetEncoding(1251);
        lock (_payloads)
            return _payloads.Select(p =>
            {
                lock (p.Bytes)
                    return (object)new { p.Id, p.ReceivedAt, p.Remote, p.Closed, Length = p.Bytes.Length, Text = encoding.GetString(p.Bytes.ToArray()) };
            }).ToList();
    }

    /// <inheritdoc />
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        var port = configuration.GetValue("StandIn:PrinterPort", 9101);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        logger.LogInformation("Label printer listening on 127.0.0.1:{Port}", port);
        try
        {
            while (!stoppingToken.IsCancellationRequested)
                _ = ReceiveAsync(await listener.AcceptTcpClientAsync(stoppingToken), stoppingToken);
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            listener.Stop();
        }
    }

    /// <summary>Reads one connection to its end; a payload is kept from its first byte on.</summary>
    private async Task ReceiveAsync(TcpClient client, CancellationToken token)
    {
        Payload payload = null;
        using (client)
        {
            var stream = client.GetStream();
            var buffer = new byte[8192];
            try
            {
                int read;
                while ((read = await stream.ReadAsync(buffer, token)) > 0)
                {
                    if (payload == null)
                    {
                        payload = new Payload(Interlocked.Increment(ref _lastId), DateTime.UtcNow, client.Client.RemoteEndPoint?.ToString());
                        lock (_payloads) _payloads.Add(payload);
                    }
                    lock (payload.Bytes) payload.Bytes.Write(buffer, 0, read);
                }
            }
            catch (Exception e) when (e is IOException or SocketException or OperationCanceledException)
            {
                logger.LogWarning("Printer connection ended: {Message}", e.Message);
            }
        }
        if (payload == null) return;
        payload.Closed = true;
        logger.LogInformation("Printer received payload {Id}: {Length} bytes", payload.Id, payload.Bytes.Length);
    }

    /// <summary>One connection's bytes.</summary>
    private sealed class Payload(int id, DateTime receivedAt, string remote)
    {
        public int Id { get; } = id;
        public DateTime ReceivedAt { get; } = receivedAt;
        public string Remote { get; } = remote;
        public bool Closed { get; set; }
        public MemoryStream Bytes { get; } = new();
    }
}
