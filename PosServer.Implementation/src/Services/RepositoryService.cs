/*
 * Keeps each terminal's working data in a local SQLite database, split into named collections
 * keyed by Guid. Most collections hold one EntityData record per terminal id: a list of items plus
 * a LastUpdate stamp. Terminals and stop lists are stored as single entities, and personal
 * sessions are keyed by employee id. Bulk AddOrUpdate methods replace a terminal's whole list.
 * Single-item methods load the record, remove any match, add the new item, sometimes re-sort, and
 * write the record back. The constructor opens every collection, so no method works before it has
 * run.
 */
using Get.Common.SqlLiteCache;
using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Dictionaries.Employees;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Menu;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Notifications;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Dictionaries.Plans;
using PosServer.Data.DTO.Dictionaries.Warehouses;
using PosServer.Data.DTO.Repository;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Core;

namespace PosServer.Implementation.Services;

/// <summary>
/// Every collection field is created once in the constructor from the same _db and is shared by all
/// methods; no method here reopens or disposes the database.
/// </summary>
public class RepositoryService : IRepositoryService
{
    /// <summary>
    /// The single database handle at CoreData.DbFullName; every collection below comes from it.
    /// </summary>
    private readonly SqliteDatabase _db;

    /// <summary>
    /// Terminal records keyed by terminal id, stored as TerminalEntity itself rather than wrapped
    /// in EntityData.
    /// </summary>
    private readonly SqliteCollection<Guid, TerminalEntity> _posCache;

    /// <summary>
    /// Keyed by employee id, not terminal id; one PersonalSessionEntity per employee holds its
    /// current session and its unsent sessions.
    /// </summary>
    private readonly SqliteCollection<Guid, PersonalSessionEntity> _personalSessionCache;
    /// <summary>
    /// Each EntityData collection from here on keeps, under a terminal id, the full list of that
    /// kind of item for that terminal together with the time it was last written.
    /// </summary>
    private readonly SqliteCollection<Guid, EntityData<DocumentType>> _documentTypesCache;
    private readonly SqliteCollection<Guid, EntityData<PosDocument>> _documentsCache;
    private readonly SqliteCollection<Guid, EntityData<PosOrder>> _ordersCache;
    private readonly SqliteCollection<Guid, EntityData<ProductsList>> _productsListsCache;
    private readonly SqliteCollection<Guid, EntityData<Employee>> _employeesCache;
    private readonly SqliteCollection<Guid, EntityData<Kitchen>> _kitchensCache;
    private readonly SqliteCollection<Guid, EntityData<Warehouse>> _warehousesCache;
    private readonly SqliteCollection<Guid, EntityData<PrintableLabel>> _printableLabelsCache;
    private readonly SqliteCollection<Guid, EntityData<NotificationInfo>> _notificationsCache;
    /// <summary>
    /// The stop list is stored per terminal as a StopListEntity, without the EntityData wrapper.
    /// </summary>
    private readonly SqliteCollection<Guid, StopListEntity> _stopListCache;
    private readonly SqliteCollection<Guid, EntityData<Menu>> _menuCache;
    private readonly SqliteCollection<Guid, EntityData<CookingPlan>> _cookingPlanCache;
    
    public RepositoryService(ILogService log)
    {
        try
        {
            // The mapper settings are passed once to the database constructor; all collections are
            // created from this same database.
            _db = new SqliteDatabase(CoreData.DbFullName, new MapperSettings
            {
                ParseEmptyStringToNull = true,
                SerializeNullValues = true,
                TrimWhiteSpace = true
            });

            // Each string names a stored collection, so these names must stay the same for
            // previously written data to be found again.
            _posCache = _db.CreateNewCollection<Guid, TerminalEntity>("Terminals");
 
            _personalSessionCache = _db.CreateNewCollection<Guid, PersonalSessionEntity>("PersonalSessions");
            _documentsCache = _db.CreateNewCollection<Guid, EntityData<PosDocument>>("Documents");
            _productsListsCache = _db.CreateNewCollection<Guid, EntityData<ProductsList>>("ProductsLists");
            _employeesCache = _db.CreateNewCollection<Guid, EntityData<Employee>>("Employees");
            _kitchensCache = _db.CreateNewCollection<Guid, EntityData<Kitchen>>("Kitchens");
            _warehousesCache = _db.CreateNewCollection<Guid, EntityData<Warehouse>>("Warehouses");
            _documentTypesCache = _db.CreateNewCollection<Guid, EntityData<DocumentType>>("DocumentTypes");
            _printableLabelsCache = _db.CreateNewCollection<Guid, EntityData<PrintableLabel>>("PrintableLabels");
            _ordersCache = _db.CreateNewCollection<Guid, EntityData<PosOrder>>("Orders");
            _notificationsCache = _db.CreateNewCollection<Guid, EntityData<NotificationInfo>>("Notifications");
            _stopListCache = _db.CreateNewCollection<Guid, StopListEntity>("StopList");
            _menuCache = _db.CreateNewCollection<Guid, EntityData<Menu>>("Menu");
            _cookingPlanCache = _db.CreateNewCollection<Guid, EntityData<CookingPlan>>("CookingPlan");
        }
        catch (Exception e)
        {
            // The exception is logged and rethrown with throw;, which keeps the original stack
            // trace, so construction fails instead of yielding a half-built service.
            log.Error(e);
            throw;
        }
    }

    /// <summary>
    /// Empties all fourteen collections, terminals and personal sessions included, for every
    /// terminal; the database itself stays open.
    /// </summary>
    public void ClearCollections()
    {
        _posCache.RemoveAll();

        _personalSessionCache.RemoveAll();
        _documentsCache.RemoveAll();
        _productsListsCache.RemoveAll();
        _employeesCache.RemoveAll();
        _kitchensCache.RemoveAll();
        _warehousesCache.RemoveAll();
        _documentTypesCache.RemoveAll();
        _printableLabelsCache.RemoveAll();
        _ordersCache.RemoveAll();
        _notificationsCache.RemoveAll();
        _stopListCache.RemoveAll();
        _menuCache.RemoveAll();
        _cookingPlanCache.RemoveAll();
    }

    #region Terminals
    public void AddOrUpdateTerminal(Guid id, TerminalEntity terminalEntity)
    {
        _posCache.AddOrUpdate(id,terminalEntity);
    }

    public bool ContainsTerminal(Guid id)
    {
        return _posCache.Contains(id);
    }

    public void DeleteTerminal(Guid id)
    {
        _posCache.Remove(id);
    }

    /// <summary>
    /// Returns the first stored terminal, or null when none is stored; which one comes first
    /// depends on the order GetAllEntities returns.
    /// </summary>
    public TerminalEntity GetTerminal()
    {
        return _posCache.GetAllEntities().FirstOrDefault();
    }

    public List<TerminalEntity> GetTerminals()
    {
        return _posCache.GetAllEntities();
    }

    public void ClearTerminals()
    {
        _posCache.RemoveAll();
    }

    #endregion

    #region Employees
    /// <summary>
    /// ToList copies the caller's list, so later changes to that list do not alter the object being
    /// stored. The new record fully replaces any earlier one for the terminal; nothing is merged. A
    /// null list makes ToList throw ArgumentNullException.
    /// </summary>
    public void AddOrUpdateEmployees(Guid terminalId, List<Employee> employees)
    {
        var employeeData = new EntityData<Employee>
        {
            LastUpdate = DateTime.Now,
            Entities = employees.ToList()
        };
        _employeesCache.AddOrUpdate(terminalId, employeeData);
    }

    public bool ContainsEmployees(Guid terminalId) => _employeesCache.Contains(terminalId);

    public void DeleteEmployees(Guid terminalId)
    {
        _employeesCache.Remove(terminalId);
    }

    /// <summary>
    /// Contains is checked first, so a terminal without a record gives null before GetById is
    /// called. Any then First scans the list twice and returns null when no employee has that id.
    /// </summary>
    public Employee GetEmployeeById(Guid terminalId, Guid employeeId)
    {
        
        if (!_employeesCache.Contains(terminalId))
            return null;
        var data = _employeesCache.GetById(terminalId);
        if (!data.Entities.Any(entity => entity.Id.Equals(employeeId)))
            return null;
        return data.Entities.First(entity => entity.Id.Equals(employeeId));
    }

    public EntityData<Employee> GetEmployees(Guid terminalId)
    {
        return _employeesCache.GetById(terminalId);
    }

    #endregion
    #region Menu


    public EntityData<Menu> GetAllMenu(Guid terminalId)
    {
        return _menuCache.GetById(terminalId);
    }

    public void DeleteAllMenu()
    {
        _menuCache.RemoveAll();
    }

    /// <summary>
    /// No record, a null list, or an empty list all give null; otherwise this returns the first
    /// menu with a matching id, or null.
    /// </summary>
    public Menu GetMenuById(Guid terminalId, Guid menuId)
    {
        var menuEntity = _menuCache.GetById(terminalId);
        if (menuEntity?.Entities == null || menuEntity.Entities.Count == 0)
            return null;
        var menu = menuEntity.Entities.FirstOrDefault(menu => menu.Id.Equals(menuId));
        return menu;
    }

    public void AddOrUpdateMenu(Guid terminalId, List<Menu> menuList)
    {
        var menu = new EntityData<Menu>()
        {
            LastUpdate = DateTime.Now,
            Entities = menuList.ToList()
        };
        _menuCache.AddOrUpdate(terminalId, menu);
    }

    public void DeleteMenuById(Guid terminalId, Guid menuId)
    {
        // Menus are stored as one list per terminal, so the menu is removed from that list.
        var menuEntity = _menuCache.GetById(terminalId);
        // RemoveAll returns how many menus it removed, so the record is rewritten only when
        // something was actually deleted. LastUpdate is left as it was.
        if (menuEntity?.Entities != null && menuEntity.Entities.RemoveAll(menu => menu.Id.Equals(menuId)) > 0)
            _menuCache.AddOrUpdate(terminalId, menuEntity);
    }

    /// <summary>
    /// Unlike most Contains methods here, this one checks for one specific menu inside the
    /// terminal's list, not just for the terminal's record.
    /// </summary>
    public bool ContainsMenu(Guid terminalId, Guid menuId) => GetMenuById(terminalId, menuId) != null;

    #endregion

    #region ProductsLists
    /// <summary>
    /// Replaces the terminal's whole product-list record with a copy of the given list, stamped
    /// with the local time.
    /// </summary>
    public void AddOrUpdateProductsLists(Guid terminalId, List<ProductsList> productsLists)
    {
        var productData = new EntityData<ProductsList>
        {
            LastUpdate = DateTime.Now,
            Entities = productsLists.ToList()
        };
        _productsListsCache.AddOrUpdate(terminalId, productData);

    }

    public bool ContainsProductsLists(Guid terminalId) => _productsListsCache.Contains(terminalId);

    public void DeleteProductsLists(Guid terminalId)
    {
        _productsListsCache.Remove(terminalId);
    }
    public EntityData<ProductsList> GetProductsLists(Guid terminalId)
    {
        return _productsListsCache.GetById(terminalId);

    }
    #endregion
    #region Documents
    /// <summary>
    /// Loads the terminal's record, or starts an empty one in memory. It replaces a stored document
    /// when either the Id matches or both documents have the same ExternalId. Example: stored Id A
    /// with ExternalId X, new Id B with ExternalId X; A is removed and B is added. Only the first
    /// match is removed.
    /// </summary>
    public void AddOrUpdateDocument(Guid terminalId, PosDocument documentInfo)
    {
        var documents = _documentsCache.GetById(terminalId) ?? new EntityData<PosDocument>();
        if (documents.Entities == null)
            documents.Entities = new List<PosDocument>();
        
        if (documents.Entities.Count != 0)
        {
            var oldInfo = documents.Entities.FirstOrDefault(ed =>
                ed.Id.Equals(documentInfo.Id) || (documentInfo.ExternalId.HasValue && ed.ExternalId.HasValue && ed.ExternalId.Value.Equals(documentInfo.ExternalId.Value)));
            if (oldInfo is not null)
                documents.Entities.Remove(oldInfo);
        }
        documents.Entities.Add(documentInfo);
        // Re-sorting after each insert keeps the stored list newest CreateDate first, the same
        // order GetDocuments uses.
        documents.Entities = documents.Entities.OrderByDescending(d => d.CreateDate).ToList();
        documents.LastUpdate = DateTime.Now;
        _documentsCache.AddOrUpdate(terminalId, documents);
    }

    /// <summary>
    /// This compares documentId with each document's ExternalId, not its Id, so documents without
    /// an ExternalId never match. The empty placeholder record is only local and is never saved.
    /// </summary>
    public bool ContainsDocument(Guid terminalId, Guid documentId)
    {
        var documents = _documentsCache.GetById(terminalId) ?? new EntityData<PosDocument>();
        if (documents.Entities == null)
            documents.Entities = new List<PosDocument>();
        return documents.Entities.Count != 0 && documents.Entities.Any(ed => ed.ExternalId.HasValue && ed.ExternalId.Value.Equals(documentId));
    }

    public bool ContainsDocuments(Guid terminalId) => _documentsCache.Contains(terminalId);

    public void DeleteAllDocuments(Guid terminalId)
    {
        _documentsCache.Remove(terminalId);
    }

    /// <summary>
    /// Matches on Id only and removes the first match. When the record is missing or has no such
    /// document, nothing is written. LastUpdate is not changed on deletion.
    /// </summary>
    public void DeleteDocument(Guid terminalId, Guid documentId)
    {
        var documents = _documentsCache.GetById(terminalId) ?? new EntityData<PosDocument>();
        if (documents.Entities == null)
            documents.Entities = new List<PosDocument>();
        if (documents.Entities.Count == 0)
            return;
        var info = documents.Entities.FirstOrDefault(d => d.Id.Equals(documentId));
        if (info is null)
            return;
        documents.Entities.Remove(info);
        _documentsCache.AddOrUpdate(terminalId, documents);
    }

    /// <summary>
    /// The empty placeholder turns a missing record or a null list into a plain null result instead
    /// of an exception.
    /// </summary>
    public PosDocument GetDocumentById(Guid terminalId, Guid documentId)
    {
        var documents = _documentsCache.GetById(terminalId) ?? new EntityData<PosDocument>();
        if (documents.Entities == null)
            documents.Entities = new List<PosDocument>();
        return documents.Entities.FirstOrDefault(ed => ed.Id.Equals(documentId));
    }

    public EntityData<PosDocument> GetDocuments(Guid terminalId)
    {
        // A missing record or a record with a null list gives null to the caller.
        var documents = _documentsCache.GetById(terminalId);
        if (documents?.Entities == null)
            return null;
        documents.Entities = documents.Entities.OrderByDescending(d => d.CreateDate).ToList();
        return _documentsCache.GetById(terminalId);
    }

    public void ClearDocuments()
    {
        _documentsCache.RemoveAll();
    }
    #endregion
    #region DocumentTypes
    /// <summary>
    /// Replaces the terminal's document types with a copy of the given list, stamped with the local
    /// time.
    /// </summary>
    public void AddOrUpdateDocumentTypes(Guid terminalId, List<DocumentType> documentTypes)
    {
        var documentTypeData = new EntityData<DocumentType>
        {
            LastUpdate = DateTime.Now,
            Entities = documentTypes.ToList()
        };
        _documentTypesCache.AddOrUpdate(terminalId, documentTypeData);
    }

    public bool ContainsDocumentTypes(Guid terminalId) => _documentTypesCache.Contains(terminalId);

    public void DeleteDocumentTypes(Guid terminalId)
    {
        _documentTypesCache.Remove(terminalId);
    }

    public EntityData<DocumentType> GetDocumentTypes(Guid terminalId)
    {
        return _documentTypesCache.GetById(terminalId);

    }
    #endregion
    #region PrintableLabels
    /// <summary>
    /// Same full-replace pattern as the other bulk methods: the earlier list for the terminal is
    /// discarded, not merged.
    /// </summary>
    public void AddOrUpdatePrintableLabels(Guid terminalId, List<PrintableLabel> printableLabels)
    {
        var printableLabelData = new EntityData<PrintableLabel>
        {
            LastUpdate = DateTime.Now,
            Entities = printableLabels.ToList()
        };
        _printableLabelsCache.AddOrUpdate(terminalId, printableLabelData);

    }

    public bool ContainsPrintableLabels(Guid terminalId) => _printableLabelsCache.Contains(terminalId);

    public void DeletePrintableLabels(Guid terminalId)
    {
        _printableLabelsCache.Remove(terminalId);
    }

    /// <summary>
    /// Contains guards the GetById call; null is returned when the terminal has no record or no
    /// label with that id.
    /// </summary>
    public PrintableLabel GetPrintableLabelById(Guid terminalId, Guid printableLabelId)
    {
        if (!_printableLabelsCache.Contains(terminalId))
            return null;
        var data = _printableLabelsCache.GetById(terminalId);
        if (!data.Entities.Any(entity => entity.Id.Equals(printableLabelId)))
            return null;
        return data.Entities.First(entity => entity.Id.Equals(printableLabelId));
    }

    public EntityData<PrintableLabel> GetPrintableLabels(Guid terminalId)
    {
        return _printableLabelsCache.GetById(terminalId);
    }
    #endregion
    #region PersonalSessions
    /// <summary>
    /// The whole entity for the employee, current and unsent sessions alike, is replaced by the one
    /// passed in.
    /// </summary>
    public void AddOrUpdatePersonalSession(Guid employeeId, PersonalSessionEntity personalSessionEntity)
    {
        _personalSessionCache.AddOrUpdate(employeeId, personalSessionEntity);
    }

    public bool ContainsPersonalSessionByEmployeeId(Guid employeeId)
    {
        var result = _personalSessionCache.GetById(employeeId);
        // A session counts only when the stored EmployeeId matches the key, a current session is
        // present, and its SessionId is set and not Guid.Empty. A record that holds only unsent
        // sessions gives false.
        return result is not null && result.EmployeeId.Equals(employeeId) && result.CurrentSession is not null &&
               result.CurrentSession.SessionId.HasValue &&
               !result.CurrentSession.SessionId.Value.Equals(Guid.Empty);
    }

    /// <summary>
    /// Loads every stored session entity just to check whether the count is above zero.
    /// </summary>
    public bool ContainsPersonalSessions() => _personalSessionCache.GetAllEntities().Count > 0;
    
    public void DeleteAllPersonalSessions()
    {
        _personalSessionCache.RemoveAll();
    }

    public void DeleteAllPersonalSessionsByEmployeeId(Guid employeeId)
    {
        _personalSessionCache.Remove(employeeId);
    }

    /// <summary>
    /// Clears only CurrentSession; the record and its unsent sessions stay. Afterwards
    /// ContainsPersonalSessionByEmployeeId gives false, while GetPersonalSessionByEmployeeId still
    /// returns the record.
    /// </summary>
    public void DeleteCurrentPersonalSession(Guid employeeId)
    {
        var result = _personalSessionCache.GetById(employeeId);
        if (result is null)
            return;
        result.CurrentSession = null;
        _personalSessionCache.AddOrUpdate(employeeId, result);
    }

    /// <summary>
    /// Filters only NotSendedSessions; CurrentSession is left untouched even when its SessionId
    /// equals sessionId. A null list is replaced by an empty one, and the record is saved in either
    /// case.
    /// </summary>
    public void DeletePersonalSessionById(Guid employeeId, Guid sessionId)
    {
            var result = _personalSessionCache.GetById(employeeId);
            if (result is null)
                return;
            result.NotSendedSessions ??= [];
            result.NotSendedSessions = result.NotSendedSessions.Where(currentEntity => currentEntity.SessionId != sessionId).ToList();
            _personalSessionCache.AddOrUpdate(employeeId, result);
    }
    public PersonalSessionEntity GetPersonalSessionByEmployeeId(Guid employeeId)
    {
        return _personalSessionCache.GetById(employeeId);
    }

    public List<PersonalSessionEntity> GetAllPersonalSessions()
    {
        return _personalSessionCache.GetAllEntities();
    }

    #endregion
    #region Orders
    /// <summary>
    /// Replaces the terminal's orders with a copy of the list sorted newest CreatedAt first.
    /// </summary>
    public void AddOrUpdateOrders(Guid terminalId, List<PosOrder> posOrders)
    {
        var ordersList = new EntityData<PosOrder>
        {
            LastUpdate = DateTime.Now,
            Entities = posOrders.ToList()
        };
        ordersList.Entities = ordersList.Entities.OrderByDescending(d => d.CreatedAt).ToList();
        _ordersCache.AddOrUpdate(terminalId, ordersList);
    }

    /// <summary>
    /// A terminal without a record starts from an empty list. Every stored order with the same Id
    /// is removed, not just the first, before the new one is added and the list is re-sorted newest
    /// CreatedAt first. LastUpdate is set only when the record is new; an existing record keeps its
    /// stamp.
    /// </summary>
    public void AddOrUpdateOrder(Guid terminalId, PosOrder posOrder)
    {
        var ordersList = _ordersCache.GetById(terminalId) ?? new EntityData<PosOrder> { LastUpdate = DateTime.Now, Entities = [] };
        var oldOrders = ordersList.Entities.Where(order => order.Id.Equals(posOrder.Id)).ToList() ?? [];
        foreach (var orderInfo in oldOrders)
        {
            ordersList.Entities.Remove(orderInfo);
        }

        ordersList.Entities.Add(posOrder);
        ordersList.Entities = ordersList.Entities.OrderByDescending(d => d.CreatedAt).ToList();
        _ordersCache.AddOrUpdate(terminalId, ordersList);
    }
    public bool ContainsOrders(Guid terminalId) => _ordersCache.Contains(terminalId);
    /// <summary>
    /// When the terminal has no record, an empty one is created and saved, so ContainsOrders
    /// returns true for that terminal afterwards.
    /// </summary>
    public void DeleteOrderById(Guid terminalId, Guid orderId)
    {
        var ordersList = _ordersCache.GetById(terminalId) ?? new EntityData<PosOrder> { LastUpdate = DateTime.Now, Entities = [] };
        ordersList.Entities.RemoveAll(o => o.Id.Equals(orderId));
        _ordersCache.AddOrUpdate(terminalId, ordersList);
    }
    public void DeleteOrders(Guid terminalId)
    {
        _ordersCache.Remove(terminalId);
    }
    /// <summary>
    /// Returns null when the terminal has no record or no order with that id; otherwise it returns
    /// the first match.
    /// </summary>
    public PosOrder GetOrderById(Guid terminalId, Guid orderId)
    {
        if (!_ordersCache.Contains(terminalId))
            return null;
        var data = _ordersCache.GetById(terminalId);
        if (!data.Entities.Any(entity => entity.Id.Equals(orderId)))
            return null;
        return data.Entities.First(entity => entity.Id.Equals(orderId));
    }
    /// <summary>
    /// The loaded record's list is sorted newest CreatedAt first and returned; the sorted order is
    /// not written back to storage.
    /// </summary>
    public EntityData<PosOrder> GetOrders(Guid terminalId)
    {
        var ordersList = _ordersCache.GetById(terminalId);
        if (ordersList?.Entities == null)
            return null;
        ordersList.Entities = ordersList.Entities.OrderByDescending(d => d.CreatedAt).ToList();
        return ordersList;
    }
    public void ClearOrders()
    {
        _ordersCache.RemoveAll();
    }
    #endregion Orders
    #region Kitchens
    /// <summary>
    /// Replaces the terminal's kitchens with a copy of the given list, stamped with the local time.
    /// </summary>
    public void AddOrUpdateKitchens(Guid terminalId, List<Kitchen> kitchens)
    {
        var kitchensList = new EntityData<Kitchen>
        {
            LastUpdate = DateTime.Now,
            Entities = kitchens.ToList()
        };
       
        _kitchensCache.AddOrUpdate(terminalId, kitchensList);
    }

    public bool ContainsKitchens(Guid terminalId) => _kitchensCache.Contains(terminalId);

    public void DeleteKitchens(Guid terminalId)
    {
        _kitchensCache.Remove(terminalId);
    }

    public EntityData<Kitchen> GetKitchens(Guid terminalId)
    {
        return _kitchensCache.GetById(terminalId);
    }
    #endregion

    #region Warehouses
    /// <summary>
    /// Replaces the terminal's warehouses with a copy of the given list, stamped with the local
    /// time.
    /// </summary>
    public void AddOrUpdateWarehouses(Guid terminalId, List<Warehouse> warehouses)
    {
        var warehousesList = new EntityData<Warehouse>
        {
            LastUpdate = DateTime.Now,
            Entities = warehouses.ToList()
        };

        _warehousesCache.AddOrUpdate(terminalId, warehousesList);
    }

    public void DeleteWarehouses(Guid terminalId)
    {
        _warehousesCache.Remove(terminalId);
    }

    public bool ContainsWarehouses(Guid terminalId) => _warehousesCache.Contains(terminalId);
    
    public EntityData<Warehouse> GetWarehouses(Guid terminalId)
    {
        return _warehousesCache.GetById(terminalId);
    }
    #endregion
    #region StopList
    /// <summary>
    /// Stores the given stop list as is for the terminal, replacing any earlier one.
    /// </summary>
    public void AddOrUpdateStoppedProducts(Guid terminalId, StopListEntity entityData)
    {
        _stopListCache.AddOrUpdate(terminalId, entityData);
    }

    public bool ContainsStopList(Guid terminalId) => _stopListCache.Contains(terminalId);

    public void DeleteStopList(Guid terminalId)
    {
        _stopListCache.Remove(terminalId);
    }

    public StopListEntity GetStopList(Guid terminalId)
    {
        return _stopListCache.GetById(terminalId);
    }

    #endregion
    #region Notifications
    /// <summary>
    /// Starts an empty record when none exists. It replaces the first notification with the same
    /// Id, refreshes LastUpdate, and keeps the list sorted newest DateTime first before saving.
    /// </summary>
    public void AddOrUpdateNotification(Guid terminalId, NotificationInfo notificationInfo)
    {
        var notifications = _notificationsCache.GetById(terminalId) ?? new EntityData<NotificationInfo>{ LastUpdate = DateTime.Now, Entities = [] };
        var oldInfo = notifications.Entities.FirstOrDefault(n => n.Id.Equals(notificationInfo.Id));
        if (oldInfo is not null)
            notifications.Entities.Remove(oldInfo);
        notifications.LastUpdate = DateTime.Now;
        notifications.Entities.Add(notificationInfo);
        notifications.Entities = notifications.Entities.OrderByDescending(d => d.DateTime).ToList();
        _notificationsCache.AddOrUpdate(terminalId, notifications);
    }

    public bool ContainsNotifications(Guid terminalId) => _notificationsCache.Contains(terminalId);
    public void DeleteNotifications(Guid terminalId)
    {
        _notificationsCache.Remove(terminalId);
    }

    /// <summary>
    /// The Contains guard keeps GetById from being used for a terminal without notifications; in
    /// that case null is returned.
    /// </summary>
    public NotificationInfo GetNotificationById(Guid terminalId, Guid notificationId)
    {
        if (!_notificationsCache.Contains(terminalId))
            return null;
        return _notificationsCache.GetById(terminalId).Entities.FirstOrDefault(n => n.Id.Equals(notificationId));
    }

    /// <summary>
    /// A missing record or a null list gives null.
    /// </summary>
    public EntityData<NotificationInfo> GetNotifications(Guid terminalId)
    {
        var notifications = _notificationsCache.GetById(terminalId);
        if (notifications?.Entities == null)
            return null;
        notifications.Entities = notifications.Entities.OrderByDescending(d => d.DateTime).ToList();
        return _notificationsCache.GetById(terminalId);
    }

    public void ClearNotifications()
    {
        _notificationsCache.RemoveAll();
    }

    #endregion

    #region CookingPlans

    /// <summary>
    /// Returns null when the terminal has no cooking plans or none with that id.
    /// </summary>
    public CookingPlan GetCookingPlanById(Guid terminalId, Guid cookingPlanId)
    {
        if (!_cookingPlanCache.Contains(terminalId))
        {
            return null;
        }

        return _cookingPlanCache.GetById(terminalId).Entities.FirstOrDefault(n => n.Id.Equals(cookingPlanId));
    }

    public EntityData<CookingPlan> GetCookingPlans(Guid terminalId)
    {
        return _cookingPlanCache.GetById(terminalId);
    }

    /// <summary>
    /// Replaces the first plan with the same Id and appends the new one at the end. No sorting is
    /// done here, so the list stays in insertion order.
    /// </summary>
    public void AddOrUpdateCookingPlan(Guid terminalId, CookingPlan cookingPlan)
    {
        var cookingPlans = _cookingPlanCache.GetById(terminalId) ?? new EntityData<CookingPlan>()
        {
            LastUpdate = DateTime.Now,
            Entities = []
        };
        var old = cookingPlans.Entities.FirstOrDefault(n => n.Id.Equals(cookingPlan.Id));
        if (old is not null)
        {
            cookingPlans.Entities.Remove(old);
        }
        
        cookingPlans.LastUpdate = DateTime.Now;
        cookingPlans.Entities.Add(cookingPlan);
        
        _cookingPlanCache.AddOrUpdate(terminalId, cookingPlans);
    }

    /// <summary>
    /// Replaces all of the terminal's cooking plans with a copy of the given list; the earlier
    /// plans are discarded.
    /// </summary>
    public void AddOrUpdateCookingPlans(Guid terminalId, List<CookingPlan> cookingPlans)
    {
        var cookingPlansList = new EntityData<CookingPlan>
        {
            LastUpdate = DateTime.Now,
            Entities = cookingPlans.ToList()
        };

        _cookingPlanCache.AddOrUpdate(terminalId, cookingPlansList);
    }

    public void DeleteCookingPlans(Guid terminalId)
    {
        _cookingPlanCache.Remove(terminalId);
    }

    public bool ContainsCookingPlans(Guid terminalId)
    {
        return _cookingPlanCache.Contains(terminalId);
    }

    /// <summary>
    /// Clears the records of every terminal, unlike DeleteCookingPlans, which removes only one
    /// terminal's record.
    /// </summary>
    public void ClearCookingPlans()
    {
        _cookingPlanCache.RemoveAll();
    }
    #endregion
}
