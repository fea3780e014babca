using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Services;

namespace PosServer.Implementation.Services;

public class SignalRService : BackgroundService, IServerNotificationService, IDisposable
{
    private readonly ILogService _log;
    private readonly IRepositoryService _repositoryService;
    private readonly IServerNotificationsHandler _serverNotificationsHandler;
    private readonly string _url;
    private readonly HubConnection _connection;

    public SignalRService(ILogService log, IRepositoryService repositoryService,
        IServerNotificationsHandler serverNotificationsHandler)
    {
        _log = log;
        _repositoryService = repositoryService;
        _serverNotificationsHandler = serverNotificationsHandler;
        _url = ImplementationProgram.ImplementationOptions.SignalRHubUrl;
        _connection = new HubConnectionBuilder().WithUrl(_url).AddJsonProtocol(options =>
        {
            // Override default JSON serialization options
            options.PayloadSerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower;
        }).Build();
    }

    public HubConnectionState ConnectionState => _connection?.State ?? HubConnectionState.Disconnected;

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await SetupHandlers();
        await Connect();
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        try
        {
            _log.Info("Try starting SignalR Client...");
            _log.Info("Connecting to \"" + _url + "\"");
            await _connection.StartAsync(cancellationToken);
            _log.Info("Connected successfully! Connection ID: " + _connection.ConnectionId);
        }
        catch (Exception ex) when (ex is HttpRequestException or WebException)
        {
            _log.Error("Failed to connect to \"" + _url + "\": " + (ex.InnerException?.Message ?? ex.Message));
        }
        catch (Exception e)
        {
            _log.Error(e, "Failed to connect to \"" + _url + "\".");
        }
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        _log.Info("Stopping SignalR Client...");
        await _connection.DisposeAsync();
    }

    private async Task SetupHandlers()
    {
        await _serverNotificationsHandler.SetupHandlers(_connection);
        _connection.Closed += async error =>
        {
            _log.Warn("Connection closed: " + (error?.InnerException?.Message ?? error?.Message));
            await Connect();
        };
    }

    private async Task Connect()
    {
        while (_connection.State != HubConnectionState.Connected)
        {
            await Task.Delay(5000);
            if(_repositoryService.GetTerminal() == null) continue;
            await StartAsync(CancellationToken.None);
        }
    }
    
    //---------------- Dispose ----------------//
    public void Dispose()
    {
        _connection?.DisposeAsync();
    }
}
