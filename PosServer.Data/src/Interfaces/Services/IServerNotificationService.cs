namespace PosServer.Data.Interfaces.Services;

/// <summary>
/// Marks the service that keeps the connection to the central server's notification hub; nothing calls it through this interface.
/// </summary>
public interface IServerNotificationService
{
}
