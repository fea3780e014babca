using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Notifications;
using PosServer.Data.DTO.WS.DTOs;

namespace PosServer.Data.Interfaces.Helpers;

/// <summary>
/// Shared steps of the main handler: label printing, sending documents to the server, pushing notifications to terminals, versions.
/// </summary>
public interface IMainHelper
{
    List<Catalog> GetDefaultCatalogs();
    PosDocument PrintDocumentPositions(PrintableLabel printableLabel, PosDocument posDocument, KitchenInfo kitchenInfo);
    List<PosDocumentProduct> PrintNotPrintedDocumentPositions(PrintableLabel printableLabel, List<PosDocumentProduct> products, KitchenInfo kitchenInfo);
    bool PrintDocumentPosition(PrintableLabel printableLabel, PosDocumentProduct documentProduct, KitchenInfo kitchenInfo);
    Task<Guid?> SendDocument(Document document);
    Task<bool> SendNotification(NotificationInfo notificationInfo);
    Task<string> GetAvailableVersion();
    Task<string> GetCurrentVersion();
}
