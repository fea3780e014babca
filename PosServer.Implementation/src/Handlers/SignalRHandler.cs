/*
 * Relays calls from a SignalR hub to IMainHandler. SetupHandlers must run first: it stores the
 * connection and registers callbacks for the ping, notification, system-event, quest and update
 * methods. A ping is answered with a pong built from the registered terminal and the platform. The
 * other callbacks log what arrived and forward the payload to the main handler. Quest payloads
 * arrive as raw JSON and are split by their "type" field into inventory tasks or act-of-cooking
 * tasks.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Get.Component.JsonRpc.Handler;
using Microsoft.AspNetCore.SignalR.Client;
using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Enums;
using PosServer.Data.DTO.Enums.ServerEnums.SignalR;
using PosServer.Data.DTO.SignalR;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Helpers;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Core;
using PosServer.Implementation.Core.ApiEndPoints;

namespace PosServer.Implementation.Handlers;

public class SignalRHandler : IServerNotificationsHandler
{
    private readonly ILogService Log;
    private readonly IRepositoryService RepositoryService;
    private readonly IOperatingSystemHelper OperatingSystemHelper;
    private readonly IMainHandler MainHandler;
    /// <summary>
    /// Set by SetupHandlers and used by OnPingMessage to reply, so it stays null until that call.
    /// </summary>
    private HubConnection Connection;

    public SignalRHandler(ILogService log, IRepositoryService repositoryService, IOperatingSystemHelper operatingSystemHelper,
        IMainHandler mainHandler)
    {
        Log = log;
        RepositoryService = repositoryService;
        OperatingSystemHelper = operatingSystemHelper;
        MainHandler = mainHandler;
    }

    /// <summary>
    /// The method contains no await, so it completes at once. The registered callbacks run later,
    /// whenever the hub invokes the named method.
    /// </summary>
    public async Task SetupHandlers(HubConnection connection)
    {
        Connection = connection;
        connection.On(SignalREndPoints.PingMethod, OnPingMessage);

        connection.On<Notification>(SignalREndPoints.NotificationMethod, OnNotification);
        connection.On<ServerSystemEvent>(SignalREndPoints.SystemEventMethod, OnSystemEvent);
        // One handler per method name: the client binds a payload to the first handler's type.
        connection.On<JsonElement>(SignalREndPoints.QuestMethod, task => task.GetProperty("type").Deserialize<TaskType>() == TaskType.Inventory
            ? OnNewTask(task.Deserialize<NewInventoryTask>()) : OnNewTask(task.Deserialize<NewActOfCookingTask>()));
        // Update payloads bind straight to UpdateImplementationTask and go to the OnNewTask
        // overload that starts the update.
        connection.On<UpdateImplementationTask>(SignalREndPoints.UpdateMethod, OnNewTask);
    }

    public async Task OnPingMessage()
    {
        Log.Info($"Received \"{SignalREndPoints.PingMethod}\" from server.");
        // When CreatePongMessage fails it returns null, and that null is still sent as the pong
        // argument.
        await Connection.SendAsync(SignalREndPoints.PongMethod, await CreatePongMessage());
    }

    public async Task OnNewTask(UpdateImplementationTask task)
    {
        Log.Info($"Received \"{SignalREndPoints.UpdateMethod}\" (version: \"{task.Version}\") from server.");
        await MainHandler.StartUpdateTask(task);
    }

    public async Task OnNewTask(NewInventoryTask inventoryTask)
    {
        Log.Info($"Received \"{SignalREndPoints.NotificationMethod}\" ({inventoryTask.Type}) from server.");
        await MainHandler.SendNewTask(inventoryTask);
    }

    public async Task OnNewTask(NewActOfCookingTask actOfCookingTask)
    {
        Log.Info($"Received \"{SignalREndPoints.NotificationMethod}\" ({actOfCookingTask.Type}) from server.");
        await MainHandler.SendNewTask(actOfCookingTask);
    }

    public async Task OnNotification(Notification notification)
    {
        Log.Info($"Received \"{SignalREndPoints.NotificationMethod}\" ({notification.Severity}) from server.");
        await MainHandler.SendNotification(notification);
    }

    public async Task OnSystemEvent(ServerSystemEvent serverSystemEvent)
    {
        Log.Info($"Received \"{SignalREndPoints.SystemEventMethod}\" ({serverSystemEvent.SystemEvent}) from server.");
        await MainHandler.SendSystemEvent(serverSystemEvent);
    }

    private async Task<PongMessage> CreatePongMessage()
    {
        try
        {
            // A missing terminal throws here and lands in the catch below, so no pong is built.
            var terminal = RepositoryService.GetTerminal() ?? throw new NullReferenceException("Terminal not registred. Pong message can not be sent.");
            PongMessage pongMessage = new()
            {
                DeviceId = terminal.Id,
                ClientVersion = terminal.CurrentVersion,
                Platform = OperatingSystemHelper.GetPlatform(),
                CurrentTime = DateTime.Now
            };

            Log.Info($"Response to server for \"{SignalREndPoints.PingMethod}\": {pongMessage}");
            return pongMessage;
        }
        catch (Exception ex)
        {
            // Logs the inner exception when there is one, otherwise the exception itself.
            Log.Error(ex.InnerException ?? ex, "Failed send Pong to server.");
        }

        // Reached only after a failure, so callers get null despite the non-nullable return type.
        return null!;
    }
}
