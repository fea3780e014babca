/*
 * Fixed method names, as strings, for the web socket messages.
 */
namespace PosServer.Implementation.Core.ApiEndPoints
{
    internal class WebSocketEndPoints
    {
        internal static string CatalogUpdatedMethod => "catalogUpdated";

        internal static string NotificationMethod => "notification";
    }
}
