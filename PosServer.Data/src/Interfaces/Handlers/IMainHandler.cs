using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Dictionaries.Employees;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Menu.PosStopList;
using PosServer.Data.DTO.Dictionaries.Notifications;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Dictionaries.Plans;
using PosServer.Data.DTO.Dictionaries.Warehouses;
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Enums.PosEnums.SignalR;
using PosServer.Data.DTO.Enums.ServerEnums;
using PosServer.Data.DTO.Repository;
using PosServer.Data.DTO.SignalR;
using PosServer.Data.DTO.WS.DTOs;
using PosServer.Data.DTO.WS.Requests;

namespace PosServer.Data.Interfaces.Handlers;

/// <summary>
/// The module's business logic: what the terminal asks over JSON-RPC and what the central server pushes.
/// </summary>
public interface IMainHandler
{
    /// <summary>
    /// Raised when a new version has been downloaded: the path of the archive and its version.
    /// </summary>
    event EventHandler<(string projectPath, Version version)> ChangeVersion;

    Task<TerminalEntity> Registration(UiRegistrationRequest registrationRequest);
    Task<TerminalEntity> Authorization(UiAuthorizationRequest authorizationRequest);
    Task<bool> Ping();
    Task<TerminalEntity> GetTerminal();
    Task<List<Catalog>> SynchronizationInfo();
    Task Synchronization(bool sendNotification = true);

    Task SendNotification(Notification notification);
    Task SendSystemEvent(ServerSystemEvent serverSystemEvent);
    Task SendNewTask(NewInventoryTask inventoryTask);
    Task SendNewTask(NewActOfCookingTask actOfCookingTask);
    Task StartUpdateTask(UpdateImplementationTask task);

    Task<EntityData<NotificationInfo>> GetNotifications(List<NotificationType> notificationTypes = null);
    Task<bool> ConfirmNotification(Guid notificationId);

    Task<EntityData<PosOrder>> GetOrders(List<OrderStatus> ordersStatuses = null);
    Task<PosOrder> GetOrderById(Guid orderId);
    Task<PosOrder> ChangeOrderStatus(Guid orderId);

    Task<EntityData<Employee>> GetEmployees();
    Task<Employee> GetEmployeeByPin(string pin);
    Task<bool> PersonalSessionOpened(string pin);
    Task<Employee> OpenPersonalSession(string pin);
    Task<bool> ClosePersonalSession(Guid employeeId);

    Task<EntityData<Kitchen>> GetKitchens();
    Task<EntityData<Warehouse>> GetWarehouses();
    Task<EntityData<DocumentType>> GetDocumentTypes();

    Task<EntityData<Menu>> GetAllMenu(List<ProductType> productTypes = null);
    Task<Menu> GetMenuById(Guid menuId, List<ProductType> productTypes = null);
    Task<List<Product>> SearchPositions(Guid menuId, string query, List<ProductType> productTypes = null);
    Task<StopListEntity> GetStopList();
    Task<bool> UpdateStopList(List<PosStoppedProduct> stoppedProducts);

    Task<EntityData<PrintableLabel>> GetLabels();
    Task<bool> SetPrintTemplate(int id, string name);
    Task<bool> CalibratePrinter();
    Task<bool> PrintSticker(PosDocumentProduct documentProduct);

    Task<EntityData<PosDocument>> GetDocuments(List<SendingStatus> statuses = null);
    Task<PosDocument> GetDocumentById(Guid documentId);
    Task<PosDocument> CreateControlInventory();
    Task<PosDocument> CreateDocument(int documentTypeId, string orderId);
    Task<PosDocument> CreateDocument(int documentTypeId, DocumentPurpose documentPurpose, List<PosDocumentProduct> products, int? targetKitchenId = null, int? warehouseId = null, string comment = null);
    Task<PosDocument> UpdateDocument(string documentId, List<PosDocumentProduct> products, int? targetKitchenId, int? warehouseId);
    Task<PosDocument> SendDocument(Guid documentId);
    Task<List<PosDocument>> ResendDocuments(List<Guid> documentsIds);
    Task<PosDocument> ReprintDocumentProducts(Guid documentId);
    Task<CookingStatus> UpdateProductStatus(Guid documentId, Guid productId);

    Task<List<CookingPlanItem>> GetCookingPlan(DateTime date);
}
