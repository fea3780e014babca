/*
 * Fixed method names, as string properties, used for the SignalR connection's ping, pong and
 * incoming event handlers.
 */
namespace PosServer.Implementation.Core.ApiEndPoints
{
    internal  class SignalREndPoints
    {
        internal static string PingMethod => "Ping";
        internal static string PongMethod => "Pong";
        internal static string NotificationMethod => "OnNotification";
        internal static string SystemEventMethod => "OnSystemEvent";
        internal static string QuestMethod => "OnNewTask";
        public static string UpdateMethod => "OnUpdate";
    }
}
