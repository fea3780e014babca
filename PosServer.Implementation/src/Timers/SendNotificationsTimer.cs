/*
 * Hosted background service that simulates events pushed from a server to connected terminals.
 * After a five-second start delay and then once a minute, it checks for an open terminal
 * WebSocket. If it finds one, it sends a random mock notification and, ten seconds later, a random
 * mock system event through the server notifications handler. A one-slot semaphore makes a pass
 * that finds another still running skip it. Exceptions inside a pass are logged and do not stop
 * the loop.
 */
using Microsoft.Extensions.Hosting;
using PosEnums = PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Interfaces;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Handlers;
using PosServer.Implementation.Test;
using System.Net.WebSockets;

namespace PosServer.Implementation.Timers;

/// <summary>
///     Симулятор прокидывания событий с сервера (emulation SignalR).
/// </summary>
internal class SendNotificationsTimer : BackgroundService
{
    private readonly ILogService _log;
    private readonly IServerNotificationsHandler _serverNotificationsHandler;
    private readonly TimeSpan _period;

    private readonly Random _random;
    private readonly SemaphoreSlim _semaphore;

    public SendNotificationsTimer(ILogService log, IServerNotificationsHandler serverNotificationsHandler)
    {
        _log = log;
        _serverNotificationsHandler = serverNotificationsHandler;
        // The period is fixed at one minute and does not come from options.
        _period = TimeSpan.FromMinutes(1);
        _semaphore = new SemaphoreSlim(1, 1);
        _random = new Random();
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _log.Info("Send notifications timer (simulation SignalR) started.");

        await Task.Delay(TimeSpan.FromSeconds(5), stoppingToken);

        using var timer = new PeriodicTimer(_period);

        try
        {
            await SendEventsFromServerAsync(stoppingToken);

            while (await timer.WaitForNextTickAsync(stoppingToken))
            {
                await SendEventsFromServerAsync(stoppingToken);
            }
        }
        catch (OperationCanceledException)
        {
            _log.Info("Send notifications timer is stopping.");
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Critical error in send notifications timer.");
            throw;
        }
    }

    private async Task SendEventsFromServerAsync(CancellationToken cancellationToken)
    {
        if (!await _semaphore.WaitAsync(0, cancellationToken))
        {
            _log.Warn("Previous send notifications is still running, skipping this iteration.");
            return;
        }

        try
        {
            _log.Info("Starting send notifications.");

            var externalConnections = WebsocketHandler.GetExternalConnections<IConnectionInfo>(PosEnums.ConnectionType.Terminal);
            // One open connection is enough; if none is open the pass ends, and the finally still
            // releases the semaphore.
            if (!externalConnections.Any(c => c.Value.WebSocket.State == WebSocketState.Open))
            {
                return; // Нет подключений, пропускаем
            }

            // The upper bound of Random.Next is exclusive, so a list of 3 items yields index 0, 1
            // or 2.
            var notificationRandomIndex = _random.Next(0, MockData.Notifications.Count);
            var systemEventRandomIndex = _random.Next(0, MockData.SystemEvents.Count);

            await _serverNotificationsHandler.OnNotification(MockData.Notifications[notificationRandomIndex]);

            // This delay takes no token, so stopping the service does not cut the ten-second pause
            // short.
            await Task.Delay(10000);
            await _serverNotificationsHandler.OnSystemEvent(MockData.SystemEvents[systemEventRandomIndex]);

            _log.Info("Notifications sended successfully.");
        }
        catch (OperationCanceledException ex)
        {
            // Logs the inner exception's message when there is one, otherwise the exception's own
            // message.
            _log.Error(ex.InnerException?.Message ?? ex.Message);
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Error occurred while send notifications.");
        }
        finally
        {
            _semaphore.Release();
        }
    }

    /// <summary>
    /// Освобождает управляемые ресурсы.
    /// </summary>
    public override void Dispose()
    {
        // Disposes the semaphore, then lets the base class finish disposal.
        _semaphore?.Dispose();
        base.Dispose();
    }
}
