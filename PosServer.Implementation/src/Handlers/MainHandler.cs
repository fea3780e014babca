/*
 * Serves the point-of-sale terminal's JSON-RPC requests and handles events and tasks pushed by the
 * server, covering registration, reference dictionaries, orders, documents, personal sessions,
 * printing, stop lists, cooking plans and self-update. Most methods first load the single stored
 * terminal and fail with a JsonRpcException carrying an RpcErrorCode when none exists, while the
 * server-push handlers only log and return. Reads prefer the local repository and fall back to
 * IDictionariesUpdateService, which fetches from the server, only when the repository returns
 * null. Documents go from NotSend to Send, SendWithoutProducts or Error. A Selling document tied
 * to an order moves that order from Available through InProgress and Cooked to Cancelled or Error,
 * and creating, editing, sending and reprinting need the print template stored by
 * SetPrintTemplate. Changes are written back through AddOrUpdate calls and are often read back, so
 * callers receive the repository's copy.
 */
using Get.Component.JsonRpc.Exceptions;
using Get.Component.JsonRpc.Handler;
using PosServer.Data.DTO.Dictionaries;
using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Dictionaries.Employees;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Menu.PosStopList;
using PosServer.Data.DTO.Dictionaries.Notifications;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Dictionaries.Plans;
using PosServer.Data.DTO.Dictionaries.Warehouses;
using PosServer.Data.DTO.Enums;
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Enums.PosEnums.SignalR;
using PosServer.Data.DTO.Enums.ServerEnums;
using PosServer.Data.DTO.Enums.ServerEnums.SignalR;
using PosServer.Data.DTO.Interfaces;
using PosServer.Data.DTO.Repository;
using PosServer.Data.DTO.Requests;
using PosServer.Data.DTO.Responses;
using PosServer.Data.DTO.SignalR;
using PosServer.Data.DTO.WS.DTOs;
using PosServer.Data.DTO.WS.Requests;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Helpers;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Converters;
using PosServer.Implementation.Core;
using PosServer.Implementation.Core.ApiEndPoints;
using PosServer.Implementation.Extensions;
using PosServer.Localization;
using System.Net;

namespace PosServer.Implementation.Handlers
{
    /// <summary>
    /// Class describing the main handler.
    /// </summary>
    public class MainHandler : IMainHandler
    {   
        /// <summary>
        /// Logger used wherever failures are recorded rather than returned, above all in the
        /// server-push handlers that catch every exception.
        /// </summary>
        private ILogService _logService;
        /// <summary>
        /// Local store for the terminal and its per-terminal data: menus, employees, orders,
        /// documents, notifications, sessions, stop list and cooking plans. Most calls are keyed by
        /// the terminal Id.
        /// </summary>
        private readonly IRepositoryService _repositoryService;
        /// <summary>
        /// Helper that reads versions, supplies default catalogs, pushes notifications, sends
        /// documents to the server and prints document positions.
        /// </summary>
        private readonly IMainHelper _mainHelper;
        /// <summary>
        /// Server client used directly for kitchen settings, the user list, personal shift updates
        /// and stop list updates.
        /// </summary>
        private readonly IServerConnectionService _serverConnectionService;
        /// <summary>
        /// Fetches a dictionary from the server and returns it; handlers call it when the
        /// repository has no copy, and Synchronization calls it for every known catalog.
        /// </summary>
        private readonly IDictionariesUpdateService _dictionariesUpdateService;
        private readonly IPrinterService _printerService;
        /// <summary>
        /// Lists released versions as a dictionary keyed by Version and downloads a chosen one;
        /// used by Registration and StartUpdateTask.
        /// </summary>
        private readonly IDownloadService _downloadService;
        private readonly IMenuHelper _menuHelper;
        /// <summary>
        /// Passed to each WebSocket send in Synchronization along with the catalog and the
        /// catalog-updated method name.
        /// </summary>
        private readonly JsonRpcHandler _jsonRpcHandler;

        /// <summary>
        /// Constructor of the <see cref="MainHandler"/> class.
        /// </summary>
        /// <param name="jsonRpcHandler">An implementation of the <see cref="JsonRpcHandler"/> class.</param>
        public MainHandler(
            ILogService log, 
            IRepositoryService repositoryService, 
            IMainHelper mainHelper, 
            IServerConnectionService serverConnectionService,
            IDictionariesUpdateService dictionariesUpdateService,
            IPrinterService printerService,
            IDownloadService downloadService,
            IMenuHelper menuHelper,
            JsonRpcHandler jsonRpcHandler)
        {
            // Every dependency is stored exactly as given; no argument is checked for null here.
            _logService = log;
            _repositoryService = repositoryService;
            _mainHelper = mainHelper;
            _serverConnectionService = serverConnectionService;
            _dictionariesUpdateService = dictionariesUpdateService;
            _printerService = printerService;
            _downloadService = downloadService;
            _menuHelper = menuHelper;
            _jsonRpcHandler = jsonRpcHandler;
        }

        /// <inheritdoc cref="IMainHandler.ChangeVersion"/>
        public event EventHandler<(string projectPath, Version version)> ChangeVersion;

        /// <inheritdoc cref="IMainHandler.Registration"/>
        public async Task<TerminalEntity> Registration(UiRegistrationRequest registrationRequest)
        {
            // Registration is one-time: if a terminal is already stored the call is rejected, and
            // the stored entity is left as it is.
            var terminalEntity = _repositoryService.GetTerminal();

            if (terminalEntity != null) 
                throw new JsonRpcException((int)RpcErrorCode.TerminalAlreadyRegistred, UIResources.TerminalAlreadyRegistred);

            // The terminal Id from the request is the key for the kitchen settings on the server.
            // A null response, null data or a kitchen Id of zero or less all count as an unknown
            // terminal.
            var kitchenByIdResponse = await _serverConnectionService.GetSettings<Guid, KitchenByIdResponse>(registrationRequest.TerminalId);

            if(kitchenByIdResponse == null || kitchenByIdResponse.Data == null || kitchenByIdResponse.Data.Id <= 0)
                throw new JsonRpcException((int)RpcErrorCode.TerminalNotFound, string.Format(UIResources.TerminalByIdNotFound, registrationRequest.TerminalId));

            // The largest Version key is taken as the newest release; Version compares
            // numerically, so keys 1.2.0 and 1.10.0 give "1.10.0". A null dictionary, or an empty
            // one (Max of an empty sequence of a reference type is null), gives "Unknown".
            var availableVersion = (await _downloadService.GetAvailableVersionsAsync(CoreData.ShortProjectName))?.Keys.Max()?.ToString() ?? "Unknown";

            // The new entity gets the default catalog list for later synchronization, the local
            // registration time, and both version texts.
            terminalEntity = new TerminalEntity()
            {
                Id = registrationRequest.TerminalId,
                KitchenInfo = kitchenByIdResponse.Data,
                RegisterDate = DateTime.Now,
                SyncCatalogs = _mainHelper.GetDefaultCatalogs(),
                AvailableVersion = availableVersion,
                CurrentVersion = await _mainHelper.GetCurrentVersion()   
            };

            // The print template starts unset, so document creation, editing, sending, resending,
            // reprinting and sticker printing all fail with PrintTemplateNotSpecified until
            // SetPrintTemplate picks a label.
            terminalEntity.TemplateLabel = null;

            _repositoryService.AddOrUpdateTerminal(registrationRequest.TerminalId, terminalEntity);

            // Reading the entity back after the write makes the caller receive the stored copy. If
            // that read fails, the response is DataNotFoundOrNull rather than the unsaved object.
            terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.DataNotFoundOrNull, string.Format(UIResources.DataNotFoundByTerminalId, registrationRequest.TerminalId));

            return terminalEntity;
        }

        /// <inheritdoc cref="IMainHandler.Authorization"/>
        public async Task<TerminalEntity> Authorization(UiAuthorizationRequest authorizationRequest)
        {
            // Unlike Registration, this requires an existing terminal and refreshes it instead of
            // creating one.
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            var kitchenByIdResponse = await _serverConnectionService.GetSettings<Guid, KitchenByIdResponse>(terminalEntity.Id);

            // If the server returns null or no data, the previously stored kitchen info is kept.
            terminalEntity.KitchenInfo = kitchenByIdResponse?.Data ?? terminalEntity.KitchenInfo;
            // Both version texts are refreshed from the helper on every authorization, so they
            // follow updates installed since registration.
            terminalEntity.AvailableVersion = await _mainHelper.GetAvailableVersion();
            terminalEntity.CurrentVersion = await _mainHelper.GetCurrentVersion();

            _repositoryService.AddOrUpdateTerminal(terminalEntity.Id, terminalEntity);

            // The refreshed entity is read back after saving, and a missing read-back becomes
            // DataNotFoundOrNull.
            terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.DataNotFoundOrNull, UIResources.DataNotFoundByTerminal);

            return terminalEntity;
        }

        /// <inheritdoc cref="IMainHandler.Ping"/>
        public async Task<bool> Ping()
        {
            // Checks registration only: the result is true whenever a terminal is stored, and
            // otherwise the call fails with TerminalNotRegistred.
            if (_repositoryService.GetTerminal() == null)
                throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);
            return true;
        }

        /// <inheritdoc cref="IMainHandler.GetTerminal"/>
        public async Task<TerminalEntity> GetTerminal()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            return terminalEntity;
        }

        /// <inheritdoc cref="IMainHandler.SynchronizationInfo"/>
        public async Task<List<Catalog>> SynchronizationInfo()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Returns the catalog list as last saved by Registration or Synchronization, including
            // the dates Synchronization set, without contacting the server.
            return terminalEntity.SyncCatalogs;
        }

        /// <inheritdoc cref="IMainHandler.SendNotification"/>
        public async Task SendNotification(Notification notification)
        {
            // Called for server-pushed notifications, so a missing terminal is only logged and the
            // notification dropped instead of raising an RPC error.
            var terminalEntity = _repositoryService.GetTerminal();

            if (terminalEntity == null)
            {
                _logService.Error($"Terminal is not connected to the server, notification was ignored.");
                return;
            }

            // The notification is converted and persisted before it is forwarded, so it stays
            // available to GetNotifications and ResendNotifications even if delivery fails.
            var notificationInfo = NotificationConverter.GetNotificationInfo(notification);

            _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

            await _mainHelper.SendNotification(notificationInfo);
        }

        /// <inheritdoc cref="IMainHandler.ResendNotifications"/>
        public async Task<List<NotificationInfo>> ResendNotifications(List<Guid> notificationIds)
        {
            // A missing terminal gives a null result with a log entry instead of an exception.
            var terminalEntity = _repositoryService.GetTerminal();

            if (terminalEntity == null)
            {
                _logService.Error($"Terminal is not connected to the server, resend notifications is impossible.");
                return null;
            }

            var notificationEntity = _repositoryService.GetNotifications(terminalEntity.Id);

            // Null, not an empty list, is returned when nothing is stored, so callers must handle
            // a null result.
            if (notificationEntity?.Entities == null || notificationEntity.Entities.Count == 0)
            {
                _logService.Error($"Notifications not found in DB.");
                return null;
            }

            // Keeps the stored notifications whose Id is in the request; unknown ids are skipped.
            // Example: a request for {A, X} against stored {A, B} yields [A].
            var notifications = notificationEntity.Entities.Where(n => notificationIds.Contains(n.Id))?.ToList();

            if (notifications == null)
                notifications = new List<NotificationInfo>();

            // If none of the requested ids exist, the result is null rather than an empty list.
            if (notifications.Count == 0)
            {
                _logService.Error($"Received notifications ids not found.");
                return null;
            }

            var result = new List<NotificationInfo>();

            // Each notification is forwarded separately, and the result holds only those the
            // helper reports as delivered; a partial failure gives a shorter list instead of an
            // exception.
            foreach (var notification in notifications)
            {
                if (await _mainHelper.SendNotification(notification))
                    result.Add(notification);
            }

            return result;
        }     

        /// <inheritdoc cref="IMainHandler.SendSystemEvent(ServerSystemEvent)"/>
        public async Task SendSystemEvent(ServerSystemEvent serverSystemEvent)
        {
            // Handles a server-pushed event. Any exception is caught below, logged with the event
            // name and not rethrown.
            try
            {
                var terminalEntity = _repositoryService.GetTerminal();

                if (terminalEntity == null)
                {
                    _logService.Error($"Terminal is not connected to the server, system event was ignored.");
                    return;
                }

                // data stays null unless a branch below supplies an id, and a null data at the end
                // suppresses the notification; type starts as System.
                object data = null;
                var type = NotificationType.System;

                // Document type, kitchen, warehouse and label events only refresh the local copy
                // from the server and return without notifying the UI.
                if(serverSystemEvent.SystemEvent == SystemEvents.DocumentTypeUpdated || serverSystemEvent.SystemEvent == SystemEvents.DocumentTypeCreated)
                {
                    await _dictionariesUpdateService.UpdateDocumentTypes();
                    return;
                }
                else if (serverSystemEvent.SystemEvent == SystemEvents.KitchenCreated || serverSystemEvent.SystemEvent == SystemEvents.KitchenUpdated)
                {
                    await _dictionariesUpdateService.UpdateKitchens();
                    return;
                }
                else if(serverSystemEvent.SystemEvent == SystemEvents.WarehouseCreated || serverSystemEvent.SystemEvent == SystemEvents.WarehouseUpdated)
                {
                    await _dictionariesUpdateService.UpdateWarehouses();
                    return;
                }
                else if(serverSystemEvent.SystemEvent == SystemEvents.PrintableLabelCreated || serverSystemEvent.SystemEvent == SystemEvents.PrintableLabelUpdated)
                {
                    await _dictionariesUpdateService.UpdateLabels();
                    return;
                }
                else if (serverSystemEvent.SystemEvent == SystemEvents.InternalProductListCreated || serverSystemEvent.SystemEvent == SystemEvents.InternalProductListUpdated)
                {
                    // The payload is parsed as a product list Guid; an unparsable or empty Guid
                    // leaves data null, which ends the method below without a notification.
                    data = Guid.TryParse(serverSystemEvent.Payload, out Guid productId) && productId != Guid.Empty ? productId : null;
                    type = NotificationType.ProductChanged;
                }
               
                // OrderCreated is tested in a separate if after the chain above. It refreshes the
                // whole order list from the server and then looks for the created order among the
                // results.
                if(serverSystemEvent.SystemEvent == SystemEvents.OrderCreated)
                {
                    var orders = await _dictionariesUpdateService.UpdateOrders();

                    // If the payload is not a usable Guid, data stays null and nothing is sent,
                    // although the orders were still refreshed.
                    if (Guid.TryParse(serverSystemEvent.Payload, out Guid orderId) && orderId != Guid.Empty)
                    {
                        // An id that is not among the refreshed orders is logged and leaves data
                        // null.
                        var order = orders.Entities.FirstOrDefault(o => o.Id.Equals(orderId));

                        if (order == null)
                            _logService.Error($"Order with id \"{orderId}\" not found.");

                        data = order?.Id;
                    }

                    type = NotificationType.OrderChanged;
                }
                
                // Events with no resolved id end here; for example an OrderCreated event whose
                // order is missing from the refreshed list is logged but not pushed to the UI.
                if (data == null)
                    return;

                // The notification is persisted before it is pushed, so ResendNotifications can
                // deliver it again later.
                var notificationInfo = NotificationConverter.GetNotificationInfo(serverSystemEvent, type, data);

                _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                await _mainHelper.SendNotification(notificationInfo);
            }
            catch (Exception ex)
            {
                _logService.Error($"Server event ({serverSystemEvent.SystemEvent}) processing error.");
                _logService.Error(ex);
            }           
        }

        /// <inheritdoc cref="IMainHandler.SendNewTask(NewInventoryTask)"/>
        public async Task SendNewTask(NewInventoryTask inventoryTask)
        {
            // Turns a server inventory task into a quest: a ShipmentFromStorage document holding
            // every product of the named list, plus a notification pointing to it. Every failure
            // is logged in the catch, not rethrown.
            try
            {
                var terminalEntity = _repositoryService.GetTerminal();

                if (terminalEntity == null)
                {
                    _logService.Error($"Terminal is not connected to the server, quest was ignored.");
                    return;
                }

                // Uses the stored menu and fetches it from the server only when the repository
                // returns null.
                var productEntity = _repositoryService.GetAllMenu(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateMenu();

                // The task names its product list by ExternalId, not by the local menu Id. A
                // missing or disabled list drops the task with a log entry.
                var menu = productEntity?.Entities?.FirstOrDefault(menu => menu.ExternalId == inventoryTask.InternalProductListId);

                if (menu == null || !menu.IsEnabled)
                {
                    _logService.Error($"Menu not found or disabled. Quest can not be send.");
                    return;
                }

                // Document types likewise come from the repository first and from the server only
                // when none are stored.
                var documentTypeEntity = _repositoryService.GetDocumentTypes(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateDocumentTypes();

                if (documentTypeEntity?.Entities == null || documentTypeEntity.Entities.Count == 0)
                {
                    _logService.Error($"Document types not found. Quest can not be send.");
                    return;
                }

                // The first enabled document type whose purpose is ShipmentFromStorage is used,
                // and its warehouse becomes the document's warehouse.
                var documentType = documentTypeEntity.Entities.FirstOrDefault(d => d.IsEnabled && d.DocumentPurpose == DocumentPurpose.ShipmentFromStorage);

                if (documentType == null)
                {
                    _logService.Error($"Document type \"{DocumentPurpose.ShipmentFromStorage}\" not found. Quest can not be send.");
                    return;
                }

                // The notification is stored once now without data and saved again after the
                // document exists, so that its Data carries the new document's Id.
                var notificationInfo = NotificationConverter.GetNotificationInfo(inventoryTask);

                _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                // Every product of the matched list is copied into the document with
                // CookingStatus.Unknow.
                var products = ProductConverter.GetPosDocumentProducts(menu.Products, CookingStatus.Unknow);

                // Any periodicity other than Daily yields a WeeklyQuest creation type.
                var documentCreationType = inventoryTask.Periodicity == Periodicity.Daily ? DocumentCreationType.DailyQuest : DocumentCreationType.WeeklyQuest;

                // The quest document starts as NotSend, so it can be edited through UpdateDocument
                // and sent through SendDocument.
                var document = DocumentConverter.GetPosDocument(documentType, products, documentCreationType, SendingStatus.NotSend, warehouseId: documentType.Warehouse.Id);

                _repositoryService.AddOrUpdateDocument(terminalEntity.Id, document);

                // Links the notification to the new document; the second save below stores this
                // link.
                notificationInfo.Data = document.Id;

                _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                await _mainHelper.SendNotification(notificationInfo);
            }
            catch(Exception ex)
            {
                _logService.Error($"Server task ({inventoryTask.Type}) processing error.");
                _logService.Error(ex);
            }           
        }

        /// <inheritdoc cref="IMainHandler.SendNewTask(NewActOfCookingTask)"/>
        public async Task SendNewTask(NewActOfCookingTask actOfCookingTask)
        {
            // Turns a server act-of-cooking task into a Selling document built from the named
            // product list, announced by a notification. Every failure is logged in the catch, not
            // rethrown.
            try
            {
                var terminalEntity = _repositoryService.GetTerminal();

                if (terminalEntity == null)
                {
                    _logService.Error($"Terminal is not connected to the server, quest was ignored.");
                    return;
                }              
                // Here the notification is stored before the menu and document type checks, so a
                // task that fails those checks still leaves a notification without document data
                // in the repository.
                var notificationInfo = NotificationConverter.GetNotificationInfo(actOfCookingTask);

                _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                var productEntity = _repositoryService.GetAllMenu(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateMenu();

                // Finds an enabled product list by ExternalId; unlike the inventory task, the
                // enabled test is part of the search itself.
                var menu = productEntity?.Entities?.FirstOrDefault(m => m.IsEnabled && m.ExternalId == actOfCookingTask.InternalProductListId);

                if (productEntity?.Entities == null || productEntity.Entities.Count == 0 || menu == null)
                {
                    _logService.Error($"Menu not found or disabled. Quest can not be send.");
                    return;
                }

                var documentTypeEntity = _repositoryService.GetDocumentTypes(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateDocumentTypes();

                // At least one enabled document type must exist before a Selling type is looked
                // for.
                if (documentTypeEntity?.Entities == null || documentTypeEntity.Entities.Count == 0 || !documentTypeEntity.Entities.Any(d => d.IsEnabled))
                {
                    _logService.Error($"Document types not found. Quest can not be send.");
                    return;
                }

                // The first enabled document type with purpose Selling is used.
                var documentType = documentTypeEntity.Entities.FirstOrDefault(d => d.IsEnabled && d.DocumentPurpose == DocumentPurpose.Selling);

                if (documentType == null)
                {
                    _logService.Error($"Document type \"{DocumentPurpose.Selling}\" not found. Quest can not be send.");
                    return;
                }

                // Products are built from the whole menu object with CookingStatus.CookingWork.
                var products = ProductConverter.GetPosDocumentProducts(menu, CookingStatus.CookingWork);

                // No warehouse is passed here, unlike the inventory quest, and the creation type
                // is ActOfCooking.
                var document = DocumentConverter.GetPosDocument(documentType, products, DocumentCreationType.ActOfCooking, SendingStatus.NotSend);

                _repositoryService.AddOrUpdateDocument(terminalEntity.Id, document);

                // Links the stored notification to the new document before it is saved again and
                // pushed.
                notificationInfo.Data = document.Id;

                _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                await _mainHelper.SendNotification(notificationInfo);
            }
            catch (Exception ex)
            {
                _logService.Error($"Server task ({actOfCookingTask.Type}) processing error.");
                _logService.Error(ex);
            }
        }
        /// <inheritdoc cref="IMainHandler.ConfirmNotification"/>
        public async Task<bool> ConfirmNotification(Guid notificationId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            var notificationInfo = _repositoryService.GetNotificationById(terminalEntity.Id, notificationId)
                ?? throw new JsonRpcException((int)RpcErrorCode.NotificationNotFoundOrNull, string.Format(UIResources.NotificationNotFoundOrNullById, notificationId));

            // Confirming twice is an error: a notification already marked Send is rejected with
            // NotificationAlreadyConfirmed.
            if (notificationInfo.SendingStatus == SendingStatus.Send)
                throw new JsonRpcException((int)RpcErrorCode.NotificationAlreadyConfirmed, string.Format(UIResources.NotificationAlreadyConfirmedById, notificationId));

            // Marking it Send removes it from later GetNotifications results, which return only
            // unconfirmed entries.
            notificationInfo.SendingStatus = SendingStatus.Send;

            _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

            return true;
        }

        /// <inheritdoc cref="IMainHandler.GetOrders"/>
        public async Task<EntityData<PosOrder>> GetOrders(List<OrderStatus> ordersStatuses = null)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Orders come from the repository, or from the server when the repository returns
            // null.
            var entity = _repositoryService.GetOrders(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateOrders();

            // An empty or missing list, even after the server fallback, is an error rather than an
            // empty result.
            if (entity?.Entities == null || entity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.OrderListIsEmptyOrNull, UIResources.OrderListIsEmptyOrNullFromServer);

            // A null or empty status list keeps every order; otherwise only orders whose status is
            // listed remain. The filtered list replaces Entities on the loaded object.
            entity.Entities = ordersStatuses != null && ordersStatuses.Count > 0 ? entity.Entities.Where(order => ordersStatuses.Contains(order.OrderStatus))?.ToList() ?? new List<PosOrder>() : entity.Entities;

            var result = new EntityData<PosOrder> { LastUpdate = entity.LastUpdate, Entities = new List<PosOrder>() };

            // Cancelled orders are returned only while their collection date is today or later,
            // and every other status passes through. Example: a cancelled order with CollectBefore
            // yesterday is dropped, and one due tomorrow is kept.
            foreach (var order in entity.Entities)
            {
                if (order.OrderStatus == OrderStatus.Cancelled)
                {
                    // A cancelled order that was never turned into a document only needs the date
                    // test.
                    if (!order.DocumentId.HasValue)
                    {
                        if (order.CollectBefore.Date >= DateTime.Now.Date)
                            result.Entities.Add(order);

                        continue;
                    }

                    // A cancelled order that points at a document is kept only if that document is
                    // still stored; a dangling reference is logged and the order skipped whatever
                    // its date.
                    var document = _repositoryService.GetDocumentById(terminalEntity.Id, order.DocumentId.Value);

                    if (document == null)
                    {
                        _logService.Error($"Document with id \"{order.DocumentId.Value}\" not found for order #{order.ExternalId} ({order.Id})");
                        continue;
                    }
                    if (order.CollectBefore.Date >= DateTime.Now.Date)
                        result.Entities.Add(order);
                }
                else
                    result.Entities.Add(order);
            }

            return result;
        }

        /// <inheritdoc cref="IMainHandler.GetOrderById"/>
        public async Task<PosOrder> GetOrderById(Guid orderId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Looks locally first, then asks the server for that single order; only when both give
            // null does the call fail with OrderIsNull.
            var order = _repositoryService.GetOrderById(terminalEntity.Id, orderId) ?? await _dictionariesUpdateService.GetOrderById(orderId) ?? throw new JsonRpcException((int)RpcErrorCode.OrderIsNull, UIResources.OrderIsNull);

            return order;
        }

        /// <inheritdoc cref="IMainHandler.ChangeOrderStatus"/>
        public async Task<PosOrder> ChangeOrderStatus(Guid orderId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Same lookup order as GetOrderById, but a missing order is reported as OrderNotFound
            // with the id.
            var order = _repositoryService.GetOrderById(terminalEntity.Id, orderId) ?? await _dictionariesUpdateService.GetOrderById(orderId) ?? throw new JsonRpcException((int)RpcErrorCode.OrderNotFound, string.Format(UIResources.OrderNotFoundById, orderId));

            // Only an Available order may be changed, and the only change made is to Cancelled;
            // any other status is rejected with ProhibitedOperation.
            if (order.OrderStatus != OrderStatus.Available)
                throw new JsonRpcException((int)RpcErrorCode.ProhibitedOperation, string.Format(UIResources.OrderChangeProhibitedOperationByAvailableStatus, order.Id, OrderStatus.Available));

            order.OrderStatus = OrderStatus.Cancelled;

            _repositoryService.AddOrUpdateOrder(terminalEntity.Id, order);

            // The order is read back after saving so the caller gets the stored copy.
            return _repositoryService.GetOrderById(terminalEntity.Id, orderId);
        }

        /// <inheritdoc cref="IMainHandler.GetEmployees"/>
        public async Task<EntityData<Employee>> GetEmployees()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Only a null repository result triggers the server fetch; a stored but empty list is
            // returned as it is.
            var employees = _repositoryService.GetEmployees(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateEmployees()
                ?? throw new JsonRpcException((int)RpcErrorCode.UsersListEmptyOrNull, UIResources.UsersListEmptyOrNull);

            return employees;
        }

        /// <inheritdoc cref="IMainHandler.GetEmployeeByPin"/>
        public async Task<Employee> GetEmployeeByPin(string pin)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Only the locally stored employees are searched; there is no server fallback here.
            var employeeEntity = _repositoryService.GetEmployees(terminalEntity.Id);

            if (employeeEntity?.Entities == null || employeeEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.UsersListEmptyOrNull, UIResources.UsersListEmptyOrNull);

            // Employees without a PIN never match. The comparison is exact and case-sensitive, and
            // if several employees share a PIN the first in list order is returned.
            var employee = employeeEntity.Entities.FirstOrDefault(emp => !string.IsNullOrEmpty(emp.PinCode) && emp.PinCode.Equals(pin))
                           ?? throw new JsonRpcException((int)RpcErrorCode.UserNotFound, string.Format(UIResources.UserNotFoundByPin, pin));

            return employee;
        }

        /// <inheritdoc cref="IMainHandler.GetDocumentTypes"/>
        public async Task<EntityData<DocumentType>> GetDocumentTypes()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Document types come from the repository, or from the server when none are stored;
            // null from both is an error.
            var documentTypes = _repositoryService.GetDocumentTypes(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateDocumentTypes()
                ?? throw new JsonRpcException((int)RpcErrorCode.DocumentTypesListIsNullOrEmpty, UIResources.DocumentTypesListIsNullOrEmptyFromServer);

            return documentTypes;
        }

        /// <inheritdoc cref="IMainHandler.GetDocuments"/>
        public async Task<EntityData<PosDocument>> GetDocuments(List<SendingStatus> statuses = null)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Documents are read only from the repository.
            var documentEntity = _repositoryService.GetDocuments(terminalEntity.Id);

            // With nothing stored, an empty set stamped with the current time is returned rather
            // than an error.
            if (documentEntity == null)
                documentEntity = new EntityData<PosDocument> { LastUpdate = DateTime.Now, Entities = new List<PosDocument>() };

            // Drops sent documents completed on an earlier day, comparing short date strings in
            // local time; unsent, errored and today's sent documents stay. Example: a document
            // sent yesterday at 23:50 is removed, and one sent today at 00:10 stays.
            documentEntity.Entities.RemoveAll(d => d.SendingStatus == SendingStatus.Send && d.CompletedDate.HasValue && d.CompletedDate.Value.ToShortDateString() != DateTime.Now.ToShortDateString());

            // A null or empty status list returns every remaining document; otherwise only
            // documents with a listed SendingStatus are returned.
            documentEntity.Entities = statuses != null && statuses.Count > 0 ? documentEntity.Entities?.Where(document => statuses.Contains(document.SendingStatus))?.ToList() : documentEntity.Entities ?? new List<PosDocument>();

            return documentEntity;
        }

        /// <inheritdoc cref="IMainHandler.GetDocumentById"/>
        public async Task<PosDocument> GetDocumentById(Guid documentId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Only the local repository is searched; an unknown id fails with DocumentIsNull.
            var document = _repositoryService.GetDocumentById(terminalEntity.Id, documentId) ?? throw new JsonRpcException((int)RpcErrorCode.DocumentIsNull, string.Format(UIResources.DocumentNotFoundById, documentId));

            return document;
        }

        /// <inheritdoc cref="IMainHandler.GetAllMenu"/>
        public async Task<EntityData<Data.DTO.Dictionaries.Menu.PosMenu.Menu>> GetAllMenu(List<ProductType> productTypes = null)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Menus come from the repository, or from the server when the repository returns null;
            // null from both fails with ProductsListEmptyOrNull.
            var menuEntity = _repositoryService.GetAllMenu(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateMenu()

                ?? throw new JsonRpcException((int)RpcErrorCode.ProductsListEmptyOrNull, UIResources.ProductsListEmptyOrNull);

            // Disabled product lists are removed, and a set with only disabled lists fails with
            // ProductsListAccessDenied instead of returning empty.
            menuEntity.Entities = menuEntity.Entities.Where(me => me.IsEnabled)?.ToList() ?? new List<Data.DTO.Dictionaries.Menu.PosMenu.Menu>();

            if (menuEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.ProductsListAccessDenied, UIResources.ProductsListsNotAvailable);

            if (productTypes == null || productTypes.Count == 0)
                return menuEntity;

            // When types are given, each list's Products is narrowed to those types; a list left
            // with no products is still returned.
            foreach (var menu in menuEntity.Entities)
                menu.Products = menu.Products.Where(p => productTypes.Contains(p.Type))?.ToList() ?? new List<Data.DTO.Dictionaries.Menu.PosMenu.Product>();

            return menuEntity;
        }

        /// <inheritdoc cref="IMainHandler.GetMenuById"/>
        public async Task<Data.DTO.Dictionaries.Menu.PosMenu.Menu> GetMenuById(Guid menuId, List<ProductType> productTypes = null)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Only the local repository is searched for the list.
            var menu = _repositoryService.GetMenuById(terminalEntity.Id, menuId) ?? throw new JsonRpcException((int)RpcErrorCode.ProductsListNotFound, string.Format(UIResources.ProductsListNotFoundById, menuId));

            // A disabled list is refused, and the error message names it.
            if (!menu.IsEnabled)
                throw new JsonRpcException((int)RpcErrorCode.ProductsListAccessDenied, string.Format(UIResources.ProductsListAccessDenied, menu.Name));

            if (productTypes == null || productTypes.Count == 0)
                return menu;

            // A non-empty type list narrows the products to those types; with none given, the
            // whole list was returned above.
            menu.Products = menu.Products.Where(p => productTypes.Contains(p.Type))?.ToList() ?? new List<Data.DTO.Dictionaries.Menu.PosMenu.Product>();

            return menu;
        }

        /// <inheritdoc cref="IMainHandler.SearchPositions"/>
        public async Task<List<Data.DTO.Dictionaries.Menu.PosMenu.Product>> SearchPositions(Guid menuId, string query, List<ProductType> productTypes = null)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Like GetMenuById, the search needs a stored, enabled product list.
            var menu = _repositoryService.GetMenuById(terminalEntity.Id, menuId) ?? throw new JsonRpcException((int)RpcErrorCode.ProductsListNotFound, string.Format(UIResources.ProductsListNotFoundById, menuId));

            if (!menu.IsEnabled)
                throw new JsonRpcException((int)RpcErrorCode.ProductsListAccessDenied, string.Format(UIResources.ProductsListAccessDenied, menu.Name));

            // Matches product names containing the query, ignoring case; with types given a
            // product must also have one of those types. Example: query "sou" matches "Soup" and
            // "Mushroom soup". An empty query matches every name.
            return productTypes == null || productTypes.Count <= 0 ? 
                menu.Products.Where(product => product.Name.Contains(query, StringComparison.OrdinalIgnoreCase))?.ToList() ?? new List<Data.DTO.Dictionaries.Menu.PosMenu.Product>() 
                : menu.Products.Where(product => product.Name.Contains(query, StringComparison.OrdinalIgnoreCase) && productTypes.Contains(product.Type))?.ToList() ?? new List<Data.DTO.Dictionaries.Menu.PosMenu.Product>();
        }

        /// <inheritdoc cref="IMainHandler.GetLabels"/>
        public async Task<EntityData<PrintableLabel>> GetLabels()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Labels come from the repository, or from the server when the repository returns
            // null; null from both fails with LabelsListEmptyOrNull.
            var labels = _repositoryService.GetPrintableLabels(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateLabels()
                ?? throw new JsonRpcException((int)RpcErrorCode.LabelsListEmptyOrNull, UIResources.LabelsListEmptyOrNull);

            return labels;
        }

        /// <inheritdoc cref="IMainHandler.SetPrintTemplate"/>
        public async Task<bool> SetPrintTemplate(int id, string name)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Only locally stored labels are searched; GetLabels or Synchronization must have
            // loaded them first.
            var labels = _repositoryService.GetPrintableLabels(terminalEntity.Id);

            if(labels == null || labels.Entities == null || labels.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.LabelsNotFound, UIResources.LabelsNotFound);

            // A label matches by Id or by Name, and the first match in list order wins. For
            // example, id 0 with a correct name still finds the label by its name.
            var label = labels.Entities.FirstOrDefault(label => label.Id.Equals(id) || label.Name.Equals(name)) ?? throw new JsonRpcException((int)RpcErrorCode.PrintTemplateNotFound, string.Format(UIResources.PrintTemplateNotFoundByNameAndId, name, id));

            // The chosen label is stored on the terminal entity, where every printing and document
            // method looks for it.
            terminalEntity.TemplateLabel = label;

            _repositoryService.AddOrUpdateTerminal(terminalEntity.Id, terminalEntity);

            return true;
        }

        /// <inheritdoc cref="IMainHandler.GetNotifications"/>
        public async Task<EntityData<NotificationInfo>> GetNotifications(List<NotificationType> notificationTypes = null)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            var entity = _repositoryService.GetNotifications(terminalEntity.Id);

            // With nothing stored, an empty set stamped with the current time is returned.
            if (entity == null)
                entity = new EntityData<NotificationInfo> { LastUpdate = DateTime.Now, Entities = new List<NotificationInfo>() };

            // Confirmed notifications (SendingStatus Send) are always left out, and types, when
            // given, narrow the rest further.
            entity.Entities = notificationTypes != null && notificationTypes.Count > 0 ? entity.Entities.Where(n => n.SendingStatus != SendingStatus.Send && notificationTypes.Contains(n.Type))?.ToList() : entity.Entities.Where(n => n.SendingStatus != SendingStatus.Send)?.ToList();
            
            return entity;
        }

        /// <inheritdoc cref="IMainHandler.GetKitchens"/>
        public async Task<EntityData<Kitchen>> GetKitchens()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Kitchens come from the repository, or from the server when none are stored; null
            // from both is an error.
            var kitchens = _repositoryService.GetKitchens(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateKitchens()
                ?? throw new JsonRpcException((int)RpcErrorCode.KitchensListEmptyOrNull, UIResources.KitchensListEmptyOrNull);


            return kitchens;
        }

        /// <inheritdoc cref="IMainHandler.GetWarehouses"/>
        public async Task<EntityData<Warehouse>> GetWarehouses()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Warehouses follow the same repository-then-server order; null from both is an error.
            var warehouses = _repositoryService.GetWarehouses(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateWarehouses()
                ?? throw new JsonRpcException((int)RpcErrorCode.WarehousesListEmptyOrNull, UIResources.WarehousesListEmptyOrNull);

            return warehouses;
        }

        /// <inheritdoc cref="IMainHandler.PersonalSessionOpened"/>
        public async Task<bool> PersonalSessionOpened(string pin)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Uses only the local employee list to resolve the PIN.
            var employeeEntity = _repositoryService.GetEmployees(terminalEntity.Id);

            if (employeeEntity?.Entities == null || employeeEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.UsersListEmptyOrNull, UIResources.UsersListEmptyOrNull);

            var employee = employeeEntity.Entities.FirstOrDefault(emp => !string.IsNullOrEmpty(emp.PinCode) && emp.PinCode.Equals(pin))
                           ?? throw new JsonRpcException((int)RpcErrorCode.UserNotFound, string.Format(UIResources.UserNotFoundByPin, pin));

            // True only when the employee's stored session entity has a current session; closed
            // sessions kept in NotSendedSessions do not count.
            var personalSession = _repositoryService.GetPersonalSessionByEmployeeId(employee.Id);

            return personalSession?.CurrentSession != null;
        }

        /// <inheritdoc cref="IMainHandler.OpenPersonalSession"/>
        public async Task<Employee> OpenPersonalSession(string pin)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // The server's user list is tried first, and the local list is used only when the
            // server reply is null, has no data or has no records.
            var employeesResponse = await _serverConnectionService.GetUsers<EmployeesResponse>();

            Employee employee;

            if (employeesResponse == null || employeesResponse.Data == null || employeesResponse.Data.Records.Count == 0)
            {
                var employees = _repositoryService.GetEmployees(terminalEntity.Id);            

                if (employees?.Entities == null || employees.Entities.Count == 0)
                    throw new JsonRpcException((int)RpcErrorCode.UsersListEmptyOrNull, UIResources.UsersListEmptyOrNull);

                // With the local list, an unknown PIN fails with UserNotFound.
                if (!employees.Entities.Any(emp => !string.IsNullOrEmpty(emp.PinCode) && emp.PinCode.Equals(pin)))
                    throw new JsonRpcException((int)RpcErrorCode.UserNotFound, string.Format(UIResources.UserNotFoundByPin, pin));

                employee = employees.Entities.First(emp => !string.IsNullOrEmpty(emp.PinCode) && emp.PinCode.Equals(pin));

            }
            else if (employeesResponse.Data.Records.Any(emp => !string.IsNullOrEmpty(emp.PinCode) && emp.PinCode.Equals(pin)))
            {
                // A successful server lookup also replaces the locally stored employee list with
                // the server's records.
                employee = employeesResponse.Data.Records.First(emp => !string.IsNullOrEmpty(emp.PinCode) && emp.PinCode.Equals(pin));
                _repositoryService.AddOrUpdateEmployees(terminalEntity.Id, employeesResponse.Data.Records);
            }
            else
                throw new JsonRpcException((int)RpcErrorCode.UserNotFound, string.Format(UIResources.UserNotFoundByPin, pin));

            // If the repository already holds a session for this employee, the employee is
            // returned without requesting a new shift from the server.
            if(_repositoryService.ContainsPersonalSessionByEmployeeId(employee.Id))
                return employee;

            var openDate = DateTime.Now;

            // A shift with an open date and no close date registers the opening on the server, and
            // the Id the server returns becomes the session Id.
            var request = new UpdatePersonalShiftRequest() { OpenDate = openDate, CloseDate = null };

            var response = await _serverConnectionService.CreateOrUpdatePersonalShift<UpdatePersonalShiftRequest, UpdatePersonalShiftResponse>(employee.Id, request);

            // A missing or empty shift Id from the server aborts the call before anything is
            // stored.
            if (response == null || response.Data == null || response.Data.Id == null || response.Data.Id == Guid.Empty)
                throw new JsonRpcException((int)RpcErrorCode.ErrorOpenPersonalSession, UIResources.PersonalSessionErrorOpen);

            var session = new PersonalSessionInfo() { SessionId = response.Data.Id, OpenAt = openDate, EmployeeId = employee.Id, Status = SendingStatus.NotSend, CloseAt = null };

            if (session.SessionId == null)
                throw new JsonRpcException((int)RpcErrorCode.ErrorOpenPersonalSession, UIResources.PersonalSessionErrorOpen);

            // An existing entity is reused, but its NotSendedSessions list is reset to empty, so
            // any queued closed sessions on it are dropped.
            var personalSessionEntity = _repositoryService.GetPersonalSessionByEmployeeId(employee.Id) ?? new();

            personalSessionEntity.TerminalId = terminalEntity.Id;
            personalSessionEntity.EmployeeId = employee.Id;
            personalSessionEntity.NotSendedSessions = new List<PersonalSessionInfo>();
            personalSessionEntity.CurrentSession = session;

            _repositoryService.AddOrUpdatePersonalSession(employee.Id, personalSessionEntity);

            // The write is checked by reading it back: if the stored current session Id does not
            // match, all of this employee's sessions are deleted and the call fails.
            personalSessionEntity = _repositoryService.GetPersonalSessionByEmployeeId(employee.Id);

            if(personalSessionEntity == null || personalSessionEntity.CurrentSession == null || personalSessionEntity.CurrentSession.SessionId == null || !personalSessionEntity.CurrentSession.SessionId.Value.Equals(session.SessionId))
            {
                _repositoryService.DeleteAllPersonalSessionsByEmployeeId(employee.Id);
                throw new JsonRpcException((int)RpcErrorCode.PersonalSessionNotFound, string.Format(UIResources.PersonalSessionNotFoundByPin, pin));
            }

            return employee;
        }

        /// <inheritdoc cref="IMainHandler.ClosePersonalSession(Guid)"/>
        public async Task<bool> ClosePersonalSession(Guid employeeId)
        {
            // The close time is taken before any checks, so the server request and the offline
            // fallback record the same moment.
            var closedDate = DateTime.Now;

            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            var personalSessionEntity = _repositoryService.GetPersonalSessionByEmployeeId(employeeId);

            // Closing requires a current session with a non-empty session Id.
            if (personalSessionEntity == null || personalSessionEntity.CurrentSession == null || personalSessionEntity.CurrentSession.SessionId == null || personalSessionEntity.CurrentSession.SessionId == Guid.Empty)
                throw new JsonRpcException((int)RpcErrorCode.PersonalSessionNotFound, string.Format(UIResources.PersonalSessionNotFoundById, employeeId));

            try
            {
                var documentEntity = _repositoryService.GetDocuments(terminalEntity.Id);

                // True when no stored document is a ControlInventory created today, comparing
                // short date strings in local time.
                var noControlInventoryToday = documentEntity?.Entities == null || documentEntity.Entities.Count == 0
                    || !documentEntity.Entities.Any(d => d.PosDocumentPurpose == PosDocumentPurpose.ControlInventory
                    && d.CreateDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()));

                var menuEntity = _repositoryService.GetAllMenu(terminalEntity.Id);

                // A session opened today cannot close until today's control inventory exists, but
                // only when at least one enabled product list is stored; sessions opened on an
                // earlier day skip this rule. This JsonRpcException is not a network exception, so
                // the catch below passes it on.
                if (personalSessionEntity.CurrentSession.OpenAt.ToShortDateString().Equals(DateTime.Now.ToShortDateString())
                    && noControlInventoryToday && menuEntity?.Entities != null && menuEntity.Entities.Count > 0
                    && menuEntity.Entities.Any(menu => menu.IsEnabled))
                    throw new JsonRpcException((int)RpcErrorCode.ControlInventoryNotFound, UIResources.ControlInventoryNotFound);

                var request = new UpdatePersonalShiftRequest() { OpenDate = personalSessionEntity.CurrentSession.OpenAt, CloseDate = closedDate };

                // The server reply is not inspected; only a network exception changes the outcome.
                await _serverConnectionService.CreateOrUpdatePersonalShift<UpdatePersonalShiftRequest, UpdatePersonalShiftResponse>(employeeId, request);

                _repositoryService.DeleteCurrentPersonalSession(employeeId);

                // True when the repository no longer reports a session for the employee after the
                // current one is deleted.
                return !_repositoryService.ContainsPersonalSessionByEmployeeId(employeeId);
            }
            catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
            {
                _logService.Error(ex);

                // On a network failure the session is closed locally: it gets the close time, is
                // marked Error and is queued in NotSendedSessions, and the caller still receives
                // ServerUnavailable.
                personalSessionEntity.CurrentSession.CloseAt = closedDate;
                personalSessionEntity.CurrentSession.Status = SendingStatus.Error;
                personalSessionEntity.NotSendedSessions.Add(personalSessionEntity.CurrentSession);
                personalSessionEntity.CurrentSession = null;

                _repositoryService.AddOrUpdatePersonalSession(employeeId, personalSessionEntity);

                throw new JsonRpcException((int)RpcErrorCode.ServerUnavailable, UIResources.PersonalSessionErrorSending);
            }
        }

        /// <inheritdoc cref="IMainHandler.CreateControlInventory()"/>
        public async Task<PosDocument> CreateControlInventory()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Needs a locally stored, enabled ShipmentFromStorage document type and at least one
            // enabled product list; no server fallback is tried.
            var documentTypeEntity = _repositoryService.GetDocumentTypes(terminalEntity.Id);

            if (documentTypeEntity == null || documentTypeEntity.Entities == null || documentTypeEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.DataNotFoundOrNull, UIResources.DocumentTypesListIsNullOrEmptyFromRepository);

            var documentType = documentTypeEntity.Entities.FirstOrDefault(dt => dt.IsEnabled && dt.DocumentPurpose == DocumentPurpose.ShipmentFromStorage)
                ?? throw new JsonRpcException((int)RpcErrorCode.DocumentTypeNotFoundOrNull, string.Format(UIResources.DocumentTypeNotFoundByPurpose, DocumentPurpose.ShipmentFromStorage));

            var menuEntity = _repositoryService.GetAllMenu(terminalEntity.Id);

            if (menuEntity == null || menuEntity.Entities == null || menuEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.ProductsListsNotFound, UIResources.ProductsListsNotFoundByRepository);

            if (!menuEntity.Entities.Any(menu => menu.IsEnabled))
                throw new JsonRpcException((int)RpcErrorCode.ProductsListAccessDenied, UIResources.ProductsListsNotAvailable);

            var documents = _repositoryService.GetDocuments(terminalEntity.Id);

            // The new document starts with an empty product list that is filled below. It is used
            // only when no control document for today already exists.
            var products = new List<PosDocumentProduct>();

            var document = DocumentConverter.GetPosDocument(documentType, products, DocumentCreationType.ControlInventory, SendingStatus.NotSend, warehouseId: documentType.Warehouse.Id);

            // With no stored documents at all, the empty new document is saved and returned at
            // once.
            if (documents == null || documents.Entities == null || documents.Entities.Count == 0)
            {
                _repositoryService.AddOrUpdateDocument(terminalEntity.Id, document);
                return document;
            }

            // Source documents are Selling or ProductionMovement documents that have products and
            // were completed today, by local short date.
            var controlInventoryList = documents.Entities.Where(d => (d.PosDocumentPurpose == PosDocumentPurpose.Selling || d.PosDocumentPurpose == PosDocumentPurpose.ProductionMovement)
                && d.Products.Count > 0 && d.CompletedDate.HasValue && d.CompletedDate.Value.ToShortDateString() == DateTime.Now.ToShortDateString())?.ToList()
                ?? new List<PosDocument>();

            // Each distinct dish appears once, with its amount set to zero and its cooking status
            // set to Unknow. Example: soup found in two completed documents appears once with
            // Amount 0.
            foreach (var product in controlInventoryList.SelectMany(d => d.Products.Where(p => p.Type == ProductType.Dish)))
            {
                // Deduplicates by product Id, so the first occurrence across the source documents
                // is the one kept.
                if (!products.Any(p => p.Id == product.Id))
                {
                    product.CookingStatus = CookingStatus.Unknow;
                    product.Amount = 0;
                    products.Add(product);
                }
            }

            // There is one control inventory per day: an existing one created today is reused if
            // still NotSend, and otherwise creation fails with ControlInventoryAlreadyCreated.
            var controlDocument = documents.Entities.FirstOrDefault(d => d.PosDocumentPurpose == PosDocumentPurpose.ControlInventory 
            && d.CreateDate.ToShortDateString() == DateTime.Now.ToShortDateString());

            if (controlDocument != null)
            {
                if (controlDocument.SendingStatus != SendingStatus.NotSend)
                    throw new JsonRpcException((int)RpcErrorCode.ControlInventoryAlreadyCreated, string.Format(UIResources.DocumentAlreadyCreatedByNumberIdStatusAndAvailableStatus, controlDocument.Number, controlDocument.Id, controlDocument.SendingStatus, SendingStatus.NotSend));

                document = controlDocument;
            }
             
            // The chosen document's lines are rebuilt from today's dishes, so counts entered
            // earlier on a reused document are replaced.
            document.Products.Clear();
            document.Products.AddRange(products);
            // The second OrderBy becomes the main key and LINQ ordering is stable, so products
            // sort by ParentId with Name breaking ties. Example: (B, g1), (A, g2), (A, g1) becomes
            // (A, g1), (B, g1), (A, g2).
            document.Products = document.Products.OrderBy(o => o.Name).OrderBy(o => o.ParentId).ToList();

            _repositoryService.AddOrUpdateDocument(terminalEntity.Id, document);

            return document;
        }

        /// <inheritdoc cref="IMainHandler.CreateDocument(int, string)"/>
        public async Task<PosDocument> CreateDocument(int documentTypeId, string orderId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // The order id arrives as text and must parse as a Guid.
            if (!Guid.TryParse(orderId, out Guid orderGuid))
                throw new JsonRpcException((int)RpcErrorCode.InvalidFormatArgument, string.Format(UIResources.InvalidFormatArgumentByFieldName, orderId));                                                           

            var order = _repositoryService.GetOrderById(terminalEntity.Id, orderGuid)
                ?? throw new JsonRpcException((int)RpcErrorCode.OrderIsNull, string.Format(UIResources.OrderNotFoundById, orderId));

            // Only an Available order can start a document, which keeps one document per order.
            if (order.OrderStatus != OrderStatus.Available)
                throw new JsonRpcException((int)RpcErrorCode.IncorrectOrderStatus, string.Format(UIResources.OrderStatusIncorrectForCreateDocumentByAvailableStatus, order.Id, order.OrderStatus, OrderStatus.Available));

            // Document types are read only from the repository.
            var documentTypeEntity = _repositoryService.GetDocumentTypes(terminalEntity.Id);

            if (documentTypeEntity == null || documentTypeEntity.Entities == null || documentTypeEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.DocumentTypesListIsNullOrEmpty, UIResources.DocumentTypesListIsNullOrEmptyFromRepository);

            // The type must match both the requested id and purpose Selling; its enabled flag is
            // not checked here.
            var documentType = documentTypeEntity.Entities.FirstOrDefault(docType => docType.DocumentPurpose == DocumentPurpose.Selling && docType.Id.Equals(documentTypeId)) 
                ?? throw new JsonRpcException((int)RpcErrorCode.DocumentTypeNotFoundOrNull, string.Format(UIResources.DocumentTypeNotFoundByPurposeAndId, DocumentPurpose.Selling, documentTypeId));

            var menuEntity = _repositoryService.GetAllMenu(terminalEntity.Id);

            if (menuEntity == null || menuEntity.Entities == null || menuEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.ProductsListsNotFound, UIResources.ProductsListsNotFoundByRepository);

            // Only enabled product lists are used to resolve the order items.
            var availableMenus = menuEntity.Entities.Where(m => m.IsEnabled)?.ToList() ?? new List<Data.DTO.Dictionaries.Menu.PosMenu.Menu>();

            if (availableMenus.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.AvailableProductsListsNotFound, UIResources.ProductsListsNotAvailable);          

            // The converter must yield exactly one product per order item. For example, 3 items
            // that give 2 products fail, and so does an empty order.
            var products = ProductConverter.GetPosDocumentProducts(order.Items, availableMenus);

            if (products.Count != order.Items.Count || products.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.ProductsNotFoundOrNull, string.Format(UIResources.OrderProductsNotFoundInAvailableMenusByOrderId, order.Id));

            // The document records the order's Guid and external number, linking the two for later
            // status changes.
            var document = DocumentConverter.GetPosDocument(documentType, products, DocumentCreationType.FromUI, SendingStatus.NotSend, orderId: orderGuid, orderNumber: order.ExternalId);

            // The document is saved before the order, and the order then moves to InProgress and
            // points at it; UpdateDocument and SendDocument both require that InProgress state.
            _repositoryService.AddOrUpdateDocument(terminalEntity.Id, document);

            order.OrderStatus = OrderStatus.InProgress;
            order.DocumentId = document.Id;

            _repositoryService.AddOrUpdateOrder(terminalEntity.Id, order);

            // Returns the stored copy of the new document.
            return _repositoryService.GetDocumentById(terminalEntity.Id, document.Id);
        }

        /// <inheritdoc cref="IMainHandler.CreateDocument(int, DocumentPurpose, List{PosDocumentProduct}, int?, int?, string)"/>
        public async Task<PosDocument> CreateDocument(int documentTypeId, Data.DTO.Enums.ServerEnums.DocumentPurpose documentPurpose, List<PosDocumentProduct> products, int? targetKitchenId, int? warehouseId, string comment)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Creating, editing, sending and resending documents all require a print template
            // chosen through SetPrintTemplate.
            if (terminalEntity.TemplateLabel == null)
                throw new JsonRpcException((int)RpcErrorCode.PrintTemplateNotSpecified, UIResources.PrintTemplateNotSpecified);

            // Document types are read only from the repository, with no server fallback.
            var documentTypeEntity = _repositoryService.GetDocumentTypes(terminalEntity.Id);

            if (documentTypeEntity == null || documentTypeEntity.Entities == null || documentTypeEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.DocumentTypesListIsNullOrEmpty, UIResources.DocumentTypesListIsNullOrEmptyFromRepository);

            // The type must match both the requested id and the requested purpose.
            var documentType = documentTypeEntity.Entities.FirstOrDefault(docType => docType.DocumentPurpose == documentPurpose && docType.Id.Equals(documentTypeId))
                ?? throw new JsonRpcException((int)RpcErrorCode.DocumentTypeNotFoundOrNull, string.Format(UIResources.DocumentTypeNotFoundByPurposeAndId, documentPurpose, documentTypeId));

            if (products == null || products.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.ProductsListEmptyOrNull, UIResources.DocumentProductsCantBeEmpty);

            // Unknown is refused, but this runs after the type lookup, so an Unknown purpose fails
            // earlier with DocumentTypeNotFoundOrNull unless a stored type has that purpose.
            if (documentPurpose == Data.DTO.Enums.ServerEnums.DocumentPurpose.Unknown)
                throw new JsonRpcException((int)RpcErrorCode.BadRequest, UIResources.DocumentPurposeUnknown);

            // Shipment from storage needs a warehouse id and shipment to production needs a target
            // kitchen; other purposes accept either as null.
            if (documentPurpose == Data.DTO.Enums.ServerEnums.DocumentPurpose.ShipmentFromStorage && !warehouseId.HasValue)
                throw new JsonRpcException((int)RpcErrorCode.BadRequest, string.Format(UIResources.FieldMustBeSpecifiedByName, "warehouseId"));

            if (documentPurpose == Data.DTO.Enums.ServerEnums.DocumentPurpose.ShipmentToProduction && !targetKitchenId.HasValue)
                throw new JsonRpcException((int)RpcErrorCode.BadRequest, string.Format(UIResources.FieldMustBeSpecifiedByName, "targetKitchenId"));

            // The target kitchen and warehouse are passed in that order, and the document starts
            // as NotSend with creation type FromUI.
            var document = DocumentConverter.GetPosDocument(documentType, products, DocumentCreationType.FromUI, SendingStatus.NotSend, targetKitchenId, warehouseId, comment: comment);

            _repositoryService.AddOrUpdateDocument(terminalEntity.Id, document);

            return _repositoryService.GetDocumentById(terminalEntity.Id, document.Id);
        }

        /// <inheritdoc cref="IMainHandler.UpdateDocument(string, List{PosDocumentProduct}, int?, int?)"/>
        public async Task<PosDocument> UpdateDocument(string documentId, List<PosDocumentProduct> products, int? targetKitchenId, int? warehouseId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            if (terminalEntity.TemplateLabel == null)
                throw new JsonRpcException((int)RpcErrorCode.PrintTemplateNotSpecified, UIResources.PrintTemplateNotSpecified);

            // The document id arrives as text and must parse as a Guid.
            if (!Guid.TryParse(documentId, out Guid documentGuid))
                throw new JsonRpcException((int)RpcErrorCode.InvalidFormatArgument, string.Format(UIResources.InvalidFormatArgumentByFieldName, documentId));

            var document = _repositoryService.GetDocumentById(terminalEntity.Id, documentGuid)
                ?? throw new JsonRpcException((int)RpcErrorCode.DocumentIsNull, string.Format(UIResources.DocumentNotFoundById, documentId));

            // Only NotSend documents are editable; sent, errored and product-less sent documents
            // are refused.
            if (document.SendingStatus != SendingStatus.NotSend)
                throw new JsonRpcException((int)RpcErrorCode.EditingProhibited, string.Format(UIResources.DocumentAlreadyCreatedByNumberIdStatusAndAvailableStatus, document.Number, documentId, document.SendingStatus, SendingStatus.NotSend));

            // ProductionMovement documents are never editable here, whatever their status.
            if (document.PosDocumentPurpose == PosDocumentPurpose.ProductionMovement)
                throw new JsonRpcException((int)RpcErrorCode.EditingProhibited, string.Format(UIResources.DocumentEditingProhibitedByType, PosDocumentPurpose.ProductionMovement));

            if (products == null || products.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.ProductsListEmptyOrNull, UIResources.DocumentProductsCantBeEmpty);

            // Selling documents have extra rules: a linked order must still be InProgress, and
            // changed lines are queued for printing.
            if (document.PosDocumentPurpose == PosDocumentPurpose.Selling)
            {
                if (document.OrderId.HasValue)
                {
                    var order = _repositoryService.GetOrderById(terminalEntity.Id, (Guid)document.OrderId)
                        ?? throw new JsonRpcException((int)RpcErrorCode.OrderIsNull, string.Format(UIResources.OrderNotFoundById, document.OrderId));

                    if (order.OrderStatus != OrderStatus.InProgress)
                        throw new JsonRpcException((int)RpcErrorCode.IncorrectOrderStatus, string.Format(UIResources.DocumentEditingProhibitedByOrderStatusWithCurrentOrderStatus, OrderStatus.InProgress, order.OrderStatus));
                }

                // Runs only when some positions already wait to print. Each incoming product
                // replaces its pending entry by Id, or is queued when it is new or its amount
                // changed. Example: pending [A×1], current [A×1, B×2], incoming [A×3, B×2, C×1]
                // gives pending [A×3, C×1].
                if (document.NotPrintedProducts.Count > 0)
                {
                    foreach (var product in products)
                    {
                        var notPrintedProduct = document.NotPrintedProducts.FirstOrDefault(p => p.Id.Equals(product.Id));

                        // True when the current lines have no entry with the same Id and the same
                        // amount, so the product is new or its quantity differs.
                        var productAdded = document.Products.FirstOrDefault(p => p.Id.Equals(product.Id) && p.Amount.Equals(product.Amount)) == null;

                        if (notPrintedProduct != null)
                        {
                            document.NotPrintedProducts.Remove(notPrintedProduct);
                            document.NotPrintedProducts.Add(product);
                        }
                        else if (productAdded)
                        {
                            document.NotPrintedProducts.Add(product);
                        }
                    }
                }

                // Any pending position sets PrintStatus to IsNeeded, which ResendDocuments and
                // ReprintDocumentProducts look for.
                if (document.NotPrintedProducts.Count > 0 && document.PrintStatus != PrintStatus.IsNeeded)
                    document.PrintStatus = PrintStatus.IsNeeded;
            }
            
            // The stored lines are replaced entirely by the incoming list.
            document.Products.Clear();
            document.Products.AddRange(products);

            _repositoryService.AddOrUpdateDocument(terminalEntity.Id, document);

            // Returns the stored copy after saving.
            return _repositoryService.GetDocumentById(terminalEntity.Id, document.Id);
        }

        /// <inheritdoc cref="IMainHandler.SendDocument(Guid)"/>
        public async Task<PosDocument> SendDocument(Guid documentId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            if (terminalEntity.TemplateLabel == null)
                throw new JsonRpcException((int)RpcErrorCode.PrintTemplateNotSpecified, UIResources.PrintTemplateNotSpecified);

            var posDocument = _repositoryService.GetDocumentById(terminalEntity.Id, documentId)
                ?? throw new JsonRpcException((int)RpcErrorCode.DocumentIsNull, string.Format(UIResources.DocumentNotFoundById, documentId));

            // Documents in Error or SendWithoutProducts can be sent again here; only Send is
            // refused.
            if (posDocument.SendingStatus == SendingStatus.Send)
                throw new JsonRpcException((int)RpcErrorCode.DocumentAlreadySended, string.Format(UIResources.DocumentAlreadySendedById, documentId));

            // A control inventory can be sent only while at least one employee has an open
            // personal session, and only on the day it was created.
            if (posDocument.PosDocumentPurpose == PosDocumentPurpose.ControlInventory)
            {
                var sessions = _repositoryService.GetAllPersonalSessions();

                if (sessions == null || sessions.Count == 0 || !sessions.Any(session => session.CurrentSession != null))
                    throw new JsonRpcException((int)RpcErrorCode.PersonalSessionNotFound, UIResources.PersonalSessionsNotFoundForControlInventory);
                
                if(posDocument.CreateDate.ToShortDateString() != DateTime.Now.ToShortDateString())
                    throw new JsonRpcException((int)RpcErrorCode.ControlInventoryIsOutOfDate, string.Format(UIResources.ControlInventoryIsOutOfDate, posDocument.CreateDate));
            }

            PosOrder order = null;

            // An order-linked document must be Selling and its order InProgress. The order is
            // saved as Cooked before the server call, so a failure later in this method leaves it
            // Cooked.
            if (posDocument.OrderId.HasValue)
            {
                if (posDocument.PosDocumentPurpose != PosDocumentPurpose.Selling)
                    throw new JsonRpcException((int)RpcErrorCode.IncorrectDocumentType, string.Format(UIResources.DocumentIncorrectTypeByTypeNumberIdOrderId, posDocument.PosDocumentPurpose, posDocument.Number, posDocument.Id, posDocument.OrderId));

                order = _repositoryService.GetOrderById(terminalEntity.Id, posDocument.OrderId.Value)
                    ?? throw new JsonRpcException((int)RpcErrorCode.OrderNotFound, string.Format(UIResources.OrderNotFoundById, posDocument.OrderId.Value));

                if (order.OrderStatus != OrderStatus.InProgress)
                    throw new JsonRpcException((int)RpcErrorCode.IncorrectOrderStatus, string.Format(UIResources.DocumentIncorrectOrderStatusForSendByOrderStatus, OrderStatus.InProgress));

                order.OrderStatus = OrderStatus.Cooked;

                _repositoryService.AddOrUpdateOrder(terminalEntity.Id, order);
            }
           
            // Converts the local document into the form sent to the server.
            var document = DocumentConverter.GetDocument(posDocument);

            // A document that converts to no products is marked SendWithoutProducts and not sent,
            // but it still gets a completion date.
            if (document.Products == null || document.Products.Count == 0)
            {
                posDocument.SendingStatus = SendingStatus.SendWithoutProducts;
            }
            else
            {
                // A null external id from the helper means the send failed; the document is then
                // marked Error, which ResendDocuments retries.
                posDocument.ExternalId = await _mainHelper.SendDocument(document);
                posDocument.SendingStatus = posDocument.ExternalId == null ? SendingStatus.Error : SendingStatus.Send;
            }

            // CompletedDate is set whatever the outcome; GetDocuments, CreateControlInventory and
            // GetCookingPlan all filter on it.
            posDocument.CompletedDate = DateTime.Now;

            _repositoryService.AddOrUpdateDocument(terminalEntity.Id, posDocument);

            // Only Selling and ProductionMovement documents print labels; the document returned by
            // the helper replaces the local one and is saved again.
            if (posDocument.PosDocumentPurpose == PosDocumentPurpose.Selling || posDocument.PosDocumentPurpose == PosDocumentPurpose.ProductionMovement)
            {
                posDocument = _mainHelper.PrintDocumentPositions(terminalEntity.TemplateLabel, posDocument, terminalEntity.KitchenInfo);

                _repositoryService.AddOrUpdateDocument(terminalEntity.Id, posDocument);

                if (order != null)
                {
                    // If every position printed the order becomes Cancelled, otherwise it stays
                    // Cooked; this depends only on the print status, not on whether the server
                    // send succeeded.
                    order.OrderStatus = posDocument.PrintStatus == PrintStatus.Printed ? OrderStatus.Cancelled : OrderStatus.Cooked;

                    _repositoryService.AddOrUpdateOrder(terminalEntity.Id, order);
                }

                // Unprinted positions left over raise a High importance notification that is
                // stored and pushed.
                if (posDocument.NotPrintedProducts.Count > 0)
                {
                    var message = string.Format(UIResources.PrintingDocumentErrorMessage, posDocument.Number);

                    var notificationInfo = NotificationConverter.CreateNotificationInfo(Importance.High, UIResources.PrintingError, message);

                    _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                    await _mainHelper.SendNotification(notificationInfo);
                }
            }

            return _repositoryService.GetDocumentById(terminalEntity.Id, posDocument.Id);
        }

        /// <inheritdoc cref="IMainHandler.ResendDocuments(List{Guid})"/>
        public async Task<List<PosDocument>> ResendDocuments(List<Guid> documentsIds)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            if (terminalEntity.TemplateLabel == null)
                throw new JsonRpcException((int)RpcErrorCode.PrintTemplateNotSpecified, UIResources.PrintTemplateNotSpecified);

            var documentEntity = _repositoryService.GetDocuments(terminalEntity.Id);

            if (documentEntity == null || documentEntity.Entities == null || documentEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.DocumentsListNullOrEmpty, UIResources.DocumentsListNullOrEmptyFromRepository);

            // Only documents in Error status among the requested ids are retried. Example: ids {A,
            // B} where A is Error and B is Send retries only A.
            var documents = documentEntity.Entities.Where(doc => documentsIds.Contains(doc.Id) && doc.SendingStatus == SendingStatus.Error)?.ToList() ?? new List<PosDocument>();

            // If none of the requested documents is in Error, the call fails with
            // DocumentsNotFound.
            if (documents.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.DocumentsNotFound, UIResources.DocumentsNotSendedNotFound);

            var result = new List<PosDocument>();

            foreach (var posDocument in documents)
            {
                // Each document has its own try, so one failure is logged and the loop moves on.
                // The finally block adds every attempted document to the result with whatever
                // status it ended in.
                try
                {
                    var document = DocumentConverter.GetDocument(posDocument);

                    // An empty converted document throws inside the try, so it is logged and
                    // returned unchanged instead of stopping the batch.
                    if (document.Products == null || document.Products.Count == 0)
                        throw new JsonRpcException((int)RpcErrorCode.ProductsListEmptyOrNull, UIResources.DocumentProductsCantBeEmpty);

                    // A null external id keeps the document in Error for a later retry.
                    posDocument.ExternalId = await _mainHelper.SendDocument(document);
                    posDocument.SendingStatus = posDocument.ExternalId == null ? SendingStatus.Error : SendingStatus.Send;

                    _repositoryService.AddOrUpdateDocument(terminalEntity.Id, posDocument);

                    // Only the pending positions are printed here, and PrintStatus goes back to
                    // Printed once none remain.
                    if (posDocument.PrintStatus == PrintStatus.IsNeeded)
                    {
                        posDocument.NotPrintedProducts = _mainHelper.PrintNotPrintedDocumentPositions(terminalEntity.TemplateLabel, posDocument.NotPrintedProducts, terminalEntity.KitchenInfo);
                        posDocument.PrintStatus = posDocument.NotPrintedProducts.Count == 0 ? PrintStatus.Printed : PrintStatus.IsNeeded;

                        _repositoryService.AddOrUpdateDocument(terminalEntity.Id, posDocument);

                        if (posDocument.NotPrintedProducts.Count > 0)
                        {
                            var message = string.Format(UIResources.PrintingDocumentErrorMessage, posDocument.Number);

                            var notificationInfo = NotificationConverter.CreateNotificationInfo(Importance.High, UIResources.PrintingError, message);

                            _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                            await _mainHelper.SendNotification(notificationInfo);
                        }
                    }

                    // Documents without an order are finished at this point.
                    if (!posDocument.OrderId.HasValue)
                        continue;

                    var order = _repositoryService.GetOrderById(terminalEntity.Id, posDocument.OrderId.Value)
                            ?? throw new JsonRpcException((int)RpcErrorCode.OrderNotFound, string.Format(UIResources.OrderNotFoundById, posDocument.OrderId.Value));

                    // Only an order left in Error is moved to Cancelled; any other status is left
                    // as it is.
                    if (order.OrderStatus != OrderStatus.Error)
                        continue;

                    order.OrderStatus = OrderStatus.Cancelled;

                    _repositoryService.AddOrUpdateOrder(terminalEntity.Id, order);
                }
                catch (Exception ex)
                {
                    _logService.Error(ex);
                }
                finally
                {
                    result.Add(posDocument);
                }
            }

            return result;
        }

        /// <inheritdoc cref="IMainHandler.ReprintDocumentProducts(Guid)"/>
        public async Task<PosDocument> ReprintDocumentProducts(Guid documentId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            var posDocument = _repositoryService.GetDocumentById(terminalEntity.Id, documentId)
                ?? throw new JsonRpcException((int)RpcErrorCode.DocumentIsNull, string.Format(UIResources.DocumentNotFoundById, documentId));

            // The template check comes after the document lookup, so an unknown document is
            // reported first.
            if (terminalEntity.TemplateLabel == null)
                throw new JsonRpcException((int)RpcErrorCode.PrintTemplateNotSpecified, UIResources.PrintTemplateNotSpecified);

            // Refused only when printing was never needed; a document already Printed still passes
            // and prints its remaining pending list.
            if (posDocument.PrintStatus == PrintStatus.NotNeeded)
                throw new JsonRpcException((int)RpcErrorCode.UnprintedProductsNotFound, UIResources.DocumentNotRequiredPrint);

            // Prints only the pending positions; the helper returns those still unprinted, and
            // PrintStatus is set to Printed when none remain.
            posDocument.NotPrintedProducts = _mainHelper.PrintNotPrintedDocumentPositions(terminalEntity.TemplateLabel, posDocument.NotPrintedProducts, terminalEntity.KitchenInfo);
            posDocument.PrintStatus = posDocument.NotPrintedProducts.Count == 0 ? PrintStatus.Printed : PrintStatus.IsNeeded;

            _repositoryService.AddOrUpdateDocument(terminalEntity.Id, posDocument);

            if (posDocument.NotPrintedProducts.Count > 0)
            {
                var message = string.Format(UIResources.PrintingDocumentErrorMessage, posDocument.Number);

                var notificationInfo = NotificationConverter.CreateNotificationInfo(Importance.High, UIResources.PrintingError, message);

                _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                await _mainHelper.SendNotification(notificationInfo);
            }

            // Once everything has printed, a linked order becomes Cancelled if the document
            // reached the server and Error if it did not; ResendDocuments later moves such an
            // Error order to Cancelled.
            if (posDocument.OrderId.HasValue)
            {
                var order = _repositoryService.GetOrderById(terminalEntity.Id, posDocument.OrderId.Value);

                if (order == null)
                {
                    // A missing order is only logged; the reprint result is still returned.
                    _logService.Error($"Order with id \"{posDocument.OrderId.Value}\" not found or null.");
                }
                else if (posDocument.NotPrintedProducts.Count == 0)
                {
                    // A status other than Cooked is logged but does not stop the change.
                    if (order.OrderStatus != OrderStatus.Cooked)
                        _logService.Error($"An attempt to reprint was made when the order status was incorrect. Current order status is \"{order.OrderStatus}\".");

                    order.OrderStatus = posDocument.SendingStatus == SendingStatus.Send ? OrderStatus.Cancelled : OrderStatus.Error;
                    
                    _repositoryService.AddOrUpdateOrder(terminalEntity.Id, order);

                    _logService.Info($"Status of the order \"{order.Id}\" successfully changed from \"{OrderStatus.Cooked}\" to \"{order.OrderStatus}\" after reprint.");
                }
            }

            return posDocument;
        }

        /// <inheritdoc cref="IMainHandler.UpdateProductStatus"/>
        public async Task<CookingStatus> UpdateProductStatus(Guid documentId, Guid productId)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            var posDocument = _repositoryService.GetDocumentById(terminalEntity.Id, documentId)
                ?? throw new JsonRpcException((int)RpcErrorCode.DocumentIsNull, string.Format(UIResources.DocumentNotFoundById, documentId));

            // The product must be one of the document's current lines.
            var product = posDocument.Products.FirstOrDefault(p => p.Id.Equals(productId)) ?? throw new JsonRpcException((int)RpcErrorCode.ProductNotFoundOrNull, string.Format(UIResources.ProductNotFoundOrNullById, productId));

            // Toggles between Cooked and CookingWork: Cooked becomes CookingWork, and any other
            // status, including Unknow, becomes Cooked. Removing and re-adding moves the product
            // to the end of the list.
            posDocument.Products.Remove(product);

            product.CookingStatus = product.CookingStatus == CookingStatus.Cooked ? CookingStatus.CookingWork : CookingStatus.Cooked;

            posDocument.Products.Add(product);

            _repositoryService.AddOrUpdateDocument(terminalEntity.Id, posDocument);

            // Returns the new status so the UI can show it without reloading the document.
            return product.CookingStatus;
        }

        /// <inheritdoc cref="IMainHandler.PrintSticker"/>
        public async Task<bool> PrintSticker(PosDocumentProduct documentProduct)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            if(terminalEntity.TemplateLabel == null)
                throw new JsonRpcException((int)RpcErrorCode.PrintTemplateNotSpecified, UIResources.PrintTemplateNotSpecified);

            // Prints one position directly without touching any document; a failure is reported
            // through a stored and pushed notification and returned as false.
            var result = _mainHelper.PrintDocumentPosition(terminalEntity.TemplateLabel, documentProduct, terminalEntity.KitchenInfo);

            if (!result)
            {
                var message = string.Format(UIResources.PrintingPositionErrorMessage, documentProduct.Name);

                var notificationInfo = NotificationConverter.CreateNotificationInfo(Importance.High, UIResources.PrintingError, message);

                _repositoryService.AddOrUpdateNotification(terminalEntity.Id, notificationInfo);

                await _mainHelper.SendNotification(notificationInfo);
            }

            return result;
        }

        /// <inheritdoc cref="IMainHandler.CalibratePrinter"/>
        public async Task<bool> CalibratePrinter()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // The whole terminal entity is passed to the printer service, which sends the
            // calibration command and reports the outcome.
            return await _printerService.SendCalibrateCommand(terminalEntity);
        }

        /// <inheritdoc cref="IMainHandler.GetStopList"/>
        public async Task<StopListEntity> GetStopList()
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // The stop list comes from the repository, or from the server when the repository
            // returns null; null from both is an error.
            var stopListEntity = _repositoryService.GetStopList(terminalEntity.Id) ?? await _dictionariesUpdateService.UpdateStopList()
                ?? throw new JsonRpcException((int)RpcErrorCode.StopListIsNull, string.Format(UIResources.StopListIsNull, terminalEntity.Id));

            return stopListEntity;
        }

        /// <inheritdoc cref="IMainHandler.UpdateStopList(List{PosStoppedProduct})"/>
        public async Task<bool> UpdateStopList(List<PosStoppedProduct> stoppedProducts)
        {
            var terminalEntity = _repositoryService.GetTerminal() ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // The local menu must exist before anything is sent, because the stopped flags are
            // written onto it afterwards.
            var menuEntity = _repositoryService.GetAllMenu(terminalEntity.Id) ?? throw new JsonRpcException((int)RpcErrorCode.ProductsListsNotFound, UIResources.ProductsListsNotFoundByRepository);

            try
            {
                // Each StoppedAt value is sent as StoppedAtUtc as it is, with no time zone
                // conversion here.
                var request = new UpdateStopListRequest() { StoppedProducts = stoppedProducts.Select(product => new Data.DTO.Dictionaries.Menu.StopList.StoppedProduct() { ProductId = product.ProductId, StoppedAtUtc = product.StoppedAt }).ToList() };

                var response = await _serverConnectionService.UpdateStopList<UpdateStopListRequest, UpdateStopListResponse>(request);

                // A null reply is a JsonRpcException, not a network exception, so it is passed on
                // and nothing is saved locally.
                if(response == null)
                    throw new JsonRpcException((int)RpcErrorCode.ErrorUpdateStopList, string.Format(UIResources.StopListFailedUpdating, terminalEntity.Id));

                // Names and group ids are filled in from the menu helper; products it cannot find
                // keep their incoming values.
                stoppedProducts.ForEach(stoppedProduct =>
                {
                    var productFromMenu = _menuHelper.GetProductById(stoppedProduct.ProductId);

                    if (productFromMenu == null)
                        return;

                    stoppedProduct.Name = productFromMenu.Name;
                    stoppedProduct.ParentId = productFromMenu.ParentId;
                });

                // Saved with Status Send and sorted by ParentId with Name breaking ties, the same
                // stable two-step ordering used for control inventories.
                var stopListEntity = new StopListEntity()
                {
                    LastUpdate = DateTime.Now,
                    Entities = stoppedProducts.OrderBy(o => o.Name).OrderBy(o => o.ParentId).ToList(),
                    Status = SendingStatus.Send
                };

                _repositoryService.AddOrUpdateStoppedProducts(terminalEntity.Id, stopListEntity);

                // IsStopped is recomputed for every product in every stored list: true only if its
                // Id is in the new stop list, so products left out are released.
                menuEntity.Entities.ForEach(menu => 
                { menu.Products.ForEach(p => p.IsStopped = stoppedProducts.Any(sp => sp.ProductId.Equals(p.Id))); }
                );

                _repositoryService.AddOrUpdateMenu(terminalEntity.Id, menuEntity.Entities);

                // True only when the server replied with a non-empty message; a reply without one
                // returns false, although the local stop list and menu were already saved.
                return !string.IsNullOrEmpty(response.Data?.Message);
            }
            catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
            {
                _logService.Error(ex);

                // On a network failure the stop list is still saved locally with Status Error, but
                // the menu flags are not updated, and the caller receives ServerUnavailable.
                var stopListEntity = new StopListEntity()
                {
                    LastUpdate = DateTime.Now,
                    Entities = stoppedProducts.OrderBy(o => o.Name).OrderBy(o => o.ParentId).ToList(),
                    Status = SendingStatus.Error
                };

                _repositoryService.AddOrUpdateStoppedProducts(terminalEntity.Id, stopListEntity);

                throw new JsonRpcException((int)RpcErrorCode.ServerUnavailable, UIResources.DocumentSendingFailed);
            }
        }

        /// <inheritdoc cref="IMainHandler.Synchronization(bool)"/>
        public async Task Synchronization(bool sendNotification = true)
        {
            var terminalEntity = _repositoryService.GetTerminal()
                ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // Refreshes the kitchen info first; a non-null response replaces it even when its Data
            // is null.
            var kitchenByIdResponse = await _serverConnectionService.GetSettings<Guid, KitchenByIdResponse>(terminalEntity.Id);

            if (kitchenByIdResponse != null)
            {
                terminalEntity.KitchenInfo = kitchenByIdResponse.Data;
                _repositoryService.AddOrUpdateTerminal(terminalEntity.Id, terminalEntity);
            }

            // A terminal without a stored catalog list uses the default list.
            var catalogs = terminalEntity.SyncCatalogs ?? _mainHelper.GetDefaultCatalogs();

            // Open terminal WebSocket connections are collected once before the loop, and each is
            // checked again before every send.
            var connections = WebsocketHandler.GetExternalConnections<IConnectionInfo>(ConnectionType.Terminal)?
                .Where(c => c.Value.WebSocket.State == System.Net.WebSockets.WebSocketState.Open).ToList() ?? new();

            // Catalogs are matched by their localized title resource. An unknown title leaves Date
            // as it was, and a date left from before still causes a push.
            foreach (var catalog in catalogs)
            {
                if (string.IsNullOrEmpty(catalog.Title))
                    continue;

                if (catalog.Title.Equals(UIResources.NomenclatureCatalogName))
                {
                    // Each recognized dictionary is refetched from the server, and its LastUpdate
                    // becomes the catalog date; a null result clears the date, which suppresses
                    // the push.
                    var menuEntity = await _dictionariesUpdateService.UpdateMenu();
                    catalog.Date = menuEntity?.LastUpdate;
                }
                else if (catalog.Title.Equals(UIResources.DocumentTypesCatalogName))
                {
                    var documentTypeEntity = await _dictionariesUpdateService.UpdateDocumentTypes();
                    catalog.Date = documentTypeEntity?.LastUpdate;
                }
                else if (catalog.Title.Equals(UIResources.EmployeesCatalogName))
                {
                    var employeesEntity = await _dictionariesUpdateService.UpdateEmployees();
                    catalog.Date = employeesEntity?.LastUpdate;
                }
                else if (catalog.Title.Equals(UIResources.LabelsCatalogName))
                {
                    var labelsEntity = await _dictionariesUpdateService.UpdateLabels();
                    catalog.Date = labelsEntity?.LastUpdate;
                }
                else if (catalog.Title.Equals(UIResources.WarehousesCatalogName))
                {
                    var warehousesEntity = await _dictionariesUpdateService.UpdateWarehouses();
                    catalog.Date = warehousesEntity?.LastUpdate;
                }
                else if (catalog.Title.Equals(UIResources.DocumentsCatalogName))
                {
                    // Documents are not fetched from the server: the local GetDocuments supplies
                    // the date, which is the stored LastUpdate or now when nothing is stored.
                    var documentsEntity = await GetDocuments();
                    catalog.Date = documentsEntity?.LastUpdate;

                }
                else if (catalog.Title.Equals(UIResources.NotificationsCatalogName))
                {
                    var notificationsEntity = _repositoryService.GetNotifications(terminalEntity.Id);
                    // Notifications are not fetched either; the stored LastUpdate is used, or the
                    // current time when nothing is stored.
                    catalog.Date = notificationsEntity?.LastUpdate ?? DateTime.Now;
                    
                }
                else if(catalog.Title.Equals(UIResources.QuestsCatalogName))
                {
                    // The quests catalog always gets the current time, so it is pushed on every
                    // synchronization.
                    catalog.Date = DateTime.Now;
                }

                // A dated catalog is pushed to each open terminal connection when sendNotification
                // is true; each send is started without awaiting it.
                if (catalog.Date != null)
                {
                    if (sendNotification)
                        foreach (var c in connections)
                        {
                            var webSocket = c.Value.WebSocket;

                            if (webSocket.State == System.Net.WebSockets.WebSocketState.Open)
                                webSocket.SendAsync(_jsonRpcHandler, catalog, WebSocketEndPoints.CatalogUpdatedMethod);
                        }
                }
            }

            // The updated catalog list is saved on the terminal, so SynchronizationInfo returns
            // these dates.
            terminalEntity.SyncCatalogs = new List<Catalog>(catalogs);
            _repositoryService.AddOrUpdateTerminal(terminalEntity.Id, terminalEntity);
        }

        /// <inheritdoc cref="IMainHandler.GetCookingPlan(DateTime)"/>
        public async Task<List<CookingPlanItem>> GetCookingPlan(DateTime date)
        {
            var terminalEntity = _repositoryService.GetTerminal()
                ?? throw new JsonRpcException((int)RpcErrorCode.TerminalNotRegistred, UIResources.TerminalNotRegistred);

            // The stored menu is needed to look up each product's group name.
            var menuEntity = _repositoryService.GetAllMenu(terminalEntity.Id);

            if (menuEntity == null || menuEntity.Entities == null || menuEntity.Entities.Count == 0)
                throw new JsonRpcException((int)RpcErrorCode.ProductsListsNotFound, UIResources.ProductsListsNotFoundByRepository);

            var documentEntity = _repositoryService.GetDocuments(terminalEntity.Id);

            // With no stored documents, an empty set is used and the plan is built from what is
            // already recorded.
            if (documentEntity == null)
                documentEntity = new EntityData<PosDocument> { LastUpdate = DateTime.Now, Entities = new List<PosDocument>() };

            // Uses only Selling documents that have a completion time and were created on the
            // requested calendar date; time of day is ignored.
            documentEntity.Entities = documentEntity.Entities.Where(d => d.PosDocumentPurpose == PosDocumentPurpose.Selling
            && d.CompletedDate.HasValue && d.CreateDate.Date == date.Date)?.ToList() ?? new List<PosDocument>();

            var cookingPlans = _repositoryService.GetCookingPlans(terminalEntity.Id);

            if (cookingPlans == null)
                cookingPlans = new EntityData<CookingPlan> { LastUpdate = DateTime.Now, Entities = new List<CookingPlan>() };

            // There is one plan per calendar day, and a day with no plan starts an empty one with
            // a new Guid.
            var cookingPlanEntity = cookingPlans.Entities.FirstOrDefault(c => c.Date.Date == date.Date);

            if (cookingPlanEntity == null)
                cookingPlanEntity = new CookingPlan() { Id = Guid.NewGuid(), Date = date, DocumentsIds = new(), Items = new() };

            // The plan is taken out of the list and added back after the update, which keeps a
            // single entry for the day.
            cookingPlans.Entities.Remove(cookingPlanEntity);

            // Period boundaries as times of day, used to bucket each document's completion time.
            var periods = new Dictionary<PeriodType, TimeSpan>()
            {
                { PeriodType.Morning, TimeSpan.FromHours(9)},
                { PeriodType.Noon, TimeSpan.FromHours(12)},
                { PeriodType.Evening, TimeSpan.FromHours(15)},
                { PeriodType.LateEvening, TimeSpan.FromHours(18)}
            };

            foreach(var document in documentEntity.Entities)
            {
                // DocumentsIds records which documents were already counted, so repeated calls for
                // the same day add each document once; a document changed after being counted is
                // not counted again.
                if(!cookingPlanEntity.DocumentsIds.Contains(document.Id))
                {
                    var seconds = document.CompletedDate.Value.TimeOfDay.TotalSeconds;

                    // Buckets by completion time of day. Up to 12:00 inclusive (12:00 is 43200 s),
                    // before 9:00 included, counts as Morning, up to 15:00 as Noon, up to 18:00 as
                    // Evening, and later as LateEvening. For example, 10:30 is 37800 s, which is
                    // Morning.
                    var period = seconds <= periods[PeriodType.Noon].TotalSeconds ?
                        PeriodType.Morning :
                        seconds <= periods[PeriodType.Evening].TotalSeconds ? PeriodType.Noon :
                        seconds <= periods[PeriodType.LateEvening].TotalSeconds ? PeriodType.Evening :
                        PeriodType.LateEvening;

                    foreach (var product in document.Products)
                    {
                        // Finds the product in the first stored list that contains it, to read its
                        // name data and group.
                        var productFromMenu = menuEntity.Entities.FirstOrDefault(m => m.Products.Any(p => p.Id.Equals(product.Id)))?.Products.First(p => p.Id.Equals(product.Id));

                        // A product missing from every list, having no ParentId, or whose group is
                        // not found gets "-" as group name.
                        var groupName = productFromMenu?.ParentId == null ? "-" : menuEntity.Entities.FirstOrDefault(m => m.Products.Any(p => p.Id.Equals(product.Id)))?.Groups.FirstOrDefault(g => g.Id.Equals(productFromMenu.ParentId))?.Name ?? "-";

                        // Reuses the plan item for this product or creates one with all four
                        // period totals at zero; Plan stays 0 here.
                        var productItem = cookingPlanEntity.Items.FirstOrDefault(p => p.Id.Equals(product.Id))
                            ?? new CookingPlanItem() { Id = product.Id, Name = product.Name, Plan = 0, Fact = 0, CookedItems = new Dictionary<PeriodType, decimal>() { { PeriodType.Morning, 0 }, { PeriodType.Noon, 0 }, { PeriodType.Evening, 0}, { PeriodType.LateEvening, 0 } }, GroupName = groupName };

                        cookingPlanEntity.Items.Remove(productItem);

                        // Adds the document's amount to the period bucket and recomputes Fact as
                        // the sum of all four buckets. Example: Morning 2 and Evening 3 give Fact
                        // 5.
                        productItem.CookedItems[period] += product.Amount;
                        productItem.Fact = productItem.CookedItems.Sum(s => s.Value);

                        cookingPlanEntity.Items.Add(productItem);
                    }                  

                    cookingPlanEntity.DocumentsIds.Add(document.Id);
                }
            }

            // Items sort by GroupName, with Name breaking ties, because the second stable OrderBy
            // becomes the main key.
            cookingPlanEntity.Items = cookingPlanEntity.Items.OrderBy(o => o.Name).OrderBy(o => o.GroupName).ToList();

            cookingPlans.Entities.Add(cookingPlanEntity);

            // All stored plans are saved together, including today's updated one.
            _repositoryService.AddOrUpdateCookingPlans(terminalEntity.Id, cookingPlans.Entities);

            return cookingPlanEntity.Items;
        }

        /// <inheritdoc cref="IMainHandler.StartUpdateTask(UpdateImplementationTask)"/>
        public async Task StartUpdateTask(UpdateImplementationTask task)
        {
            try
            {
                // Failures are raised as NullReferenceException with a message; the catch below
                // logs them and the method returns normally, so the server's push never sees an
                // error.
                var terminalEntity = _repositoryService.GetTerminal() ?? throw new NullReferenceException("Terminal is not connected to the server, update notification was ignored.");

                // Compares the first three version components as text, for example task 2.1.0
                // against a stored current version of "2.1.0"; a match only logs a warning.
                if (terminalEntity.CurrentVersion == task.Version.ToString(3))
                {
                    _logService.Warn("Version " + task.Version.ToString(3) + " already exists. The update cannot be started.");
                    return;
                }
                    
                var availableVersions = await _downloadService.GetAvailableVersionsAsync(CoreData.ShortProjectName);

                if (availableVersions == null || availableVersions.Count == 0)
                    throw new NullReferenceException("Error receiving available versions for update.");

                // The requested version must be a key of the available versions. Version equality
                // compares every component, so 2.1 and 2.1.0 are different keys.
                if (!availableVersions.TryGetValue(task.Version, out _))
                    throw new NullReferenceException($"Version \"{task.Version}\" not found in available versions list.");

                // Downloads using the full version text; an empty path means the download failed.
                var updatePath = await _downloadService.DownloadFileAsync(CoreData.ShortProjectName, task.Version.ToString());

                if (string.IsNullOrEmpty(updatePath))
                    throw new NullReferenceException("Failed download version for update. " + CoreData.ShortProjectName + " cannot be update.");

                // Invoke is started without awaiting, so this method returns while the delayed
                // ChangeVersion event is still pending.
                Invoke(CoreData.ShortProjectName, (updatePath, task.Version));
            }
            catch(Exception ex)
            {
                _logService.Error(ex, "Failed start update task.");
            }
        }

        /// <summary>
        /// Method for invoke <see cref="ChangeVersion"/>.
        /// </summary>
        private async Task Invoke(object sender, (string projectPath, Version version) info)
        {
            // Waits five seconds, then raises ChangeVersion with the project name as sender and
            // the downloaded path and version as the event data.
            await Task.Delay(5000);
            ChangeVersion.Invoke(sender, info);
        }
    }
}
