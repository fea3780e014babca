using Microsoft.AspNetCore.SignalR.Client;
using PosServer.Data.DTO.SignalR;

namespace PosServer.Data.Interfaces.Handlers;

/// <summary>
/// Handles what the central server pushes over its notification hub.
/// </summary>
public interface IServerNotificationsHandler
{
    Task SetupHandlers(HubConnection connection);
    Task OnNotification(Notification notification);
    Task OnSystemEvent(ServerSystemEvent serverSystemEvent);
}
