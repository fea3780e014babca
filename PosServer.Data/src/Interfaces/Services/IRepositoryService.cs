using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Dictionaries.Employees;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Notifications;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Dictionaries.Plans;
using PosServer.Data.DTO.Dictionaries.Warehouses;
using PosServer.Data.DTO.Repository;

namespace PosServer.Data.Interfaces.Services;

/// <summary>
/// Local store of the terminal, its catalogs, documents, orders, notifications, sessions and cooking plans.
/// </summary>
public interface IRepositoryService
{
    void AddOrUpdateTerminal(Guid id, TerminalEntity terminalEntity);
    TerminalEntity GetTerminal();

    void AddOrUpdateEmployees(Guid terminalId, List<Employee> employees);
    EntityData<Employee> GetEmployees(Guid terminalId);

    EntityData<Menu> GetAllMenu(Guid terminalId);
    Menu GetMenuById(Guid terminalId, Guid menuId);
    void AddOrUpdateMenu(Guid terminalId, List<Menu> menuList);

    void AddOrUpdateDocument(Guid terminalId, PosDocument documentInfo);
    PosDocument GetDocumentById(Guid terminalId, Guid documentId);
    EntityData<PosDocument> GetDocuments(Guid terminalId);

    void AddOrUpdateDocumentTypes(Guid terminalId, List<DocumentType> documentTypes);
    EntityData<DocumentType> GetDocumentTypes(Guid terminalId);

    void AddOrUpdatePrintableLabels(Guid terminalId, List<PrintableLabel> printableLabels);
    EntityData<PrintableLabel> GetPrintableLabels(Guid terminalId);

    void AddOrUpdatePersonalSession(Guid employeeId, PersonalSessionEntity personalSessionEntity);
    bool ContainsPersonalSessionByEmployeeId(Guid employeeId);
    void DeleteAllPersonalSessionsByEmployeeId(Guid employeeId);
    void DeleteCurrentPersonalSession(Guid employeeId);
    PersonalSessionEntity GetPersonalSessionByEmployeeId(Guid employeeId);
    List<PersonalSessionEntity> GetAllPersonalSessions();

    void AddOrUpdateOrder(Guid terminalId, PosOrder posOrder);
    PosOrder GetOrderById(Guid terminalId, Guid orderId);
    EntityData<PosOrder> GetOrders(Guid terminalId);

    void AddOrUpdateKitchens(Guid terminalId, List<Kitchen> kitchens);
    EntityData<Kitchen> GetKitchens(Guid terminalId);

    void AddOrUpdateWarehouses(Guid terminalId, List<Warehouse> warehouses);
    EntityData<Warehouse> GetWarehouses(Guid terminalId);

    void AddOrUpdateStoppedProducts(Guid terminalId, StopListEntity entityData);
    StopListEntity GetStopList(Guid terminalId);

    void AddOrUpdateNotification(Guid terminalId, NotificationInfo notificationInfo);
    NotificationInfo GetNotificationById(Guid terminalId, Guid notificationId);
    EntityData<NotificationInfo> GetNotifications(Guid terminalId);

    EntityData<CookingPlan> GetCookingPlans(Guid terminalId);
    void AddOrUpdateCookingPlans(Guid terminalId, List<CookingPlan> cookingPlans);
}
