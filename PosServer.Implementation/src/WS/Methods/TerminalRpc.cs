/*
 * Exposes the terminal's JSON-RPC methods, each bound to the name in its attribute. Almost every
 * method resolves IMainHandler from ServiceFactory on each call and returns its result, so the
 * behavior lives in the handler. Parameters, including null optional filter lists, are passed to
 * the handler as they arrive. Registration and Synchronization also start a synchronization
 * without awaiting it. AddOrUpdate holds the only local logic: it chooses between updating a
 * document, creating one from an order and creating one for a purpose, and it rejects incomplete
 * input with a BadRequest JsonRpcException before the handler is reached.
 */
using Get.Component.JsonRpc.Attributes;
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Repository;
using PosServer.Data.DTO.WS.Requests;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.WS.Methods;
using PosServer.Implementation.Core;

namespace PosServer.Implementation.WS.Methods;

public class TerminalRpc : ITerminalRpcMethods
{
    [JsonRpcMethod("registration")]
    public async Task<TerminalEntity> Registration(string machineName, string sign, Guid terminalId)
    {
        // Packs the three arguments into the request type the handler expects.
        var request = new UiRegistrationRequest
        {
            Sign = sign,
            TerminalId = terminalId,
            MachineName = machineName
        };

        // The same handler instance serves both the registration and the synchronization call
        // below.
        var mainHandler = ServiceFactory.ResolveService<IMainHandler>();
        
        var response = await mainHandler.Registration(request);

        // The returned task is not awaited, so the registered terminal goes back to the caller
        // while synchronization with true is still running, and an error in it does not reach this
        // response.
        mainHandler.Synchronization(true);

        return response;
    }

    [JsonRpcMethod("authorization")]
    public async Task<TerminalEntity> Authorization(string machineName, string sign)
    {
        // Unlike registration, no terminal id is sent and no synchronization follows.
        var request = new UiAuthorizationRequest
        {
            Sign = sign,
            MachineName = machineName
        };

        var response = await ServiceFactory.ResolveService<IMainHandler>().Authorization(request);

        return response;
    }
    
    [JsonRpcMethod("ping")]
    public async Task<bool> Ping()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().Ping();
    }

    [JsonRpcMethod("terminal")]
    public async Task<TerminalEntity> GetTerminal()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetTerminal();
    }

    [JsonRpcMethod("synchronization")]
    public async Task<bool> Synchronization()
    {
        // This is the same unawaited call as in Registration: true is returned as soon as
        // synchronization starts, not when it finishes.
        ServiceFactory.ResolveService<IMainHandler>().Synchronization(true);

        return true;
    }

    [JsonRpcMethod("synchronizationInfo")]
    public async Task<List<Data.DTO.WS.DTOs.Catalog>> SynchronizationInfo()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().SynchronizationInfo();
    }

    [JsonRpcMethod("users")]
    public async Task<EntityData<Data.DTO.Dictionaries.Employees.Employee>> GetUsers()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetEmployees();
    }

    [JsonRpcMethod("userByPin")]
    public async Task<Data.DTO.Dictionaries.Employees.Employee> GetUserByPin(string pin)
    {
        // The pin is forwarded unchanged, and the lookup happens in the handler.
        return await ServiceFactory.ResolveService<IMainHandler>().GetEmployeeByPin(pin);
    }

    [JsonRpcMethod("personalSessionOpened")]
    public async Task<bool> PersonalSessionOpened(string pin)
    {
        // Open and check take the pin, while ClosePersonalSession below takes the employee id
        // instead.
        return await ServiceFactory.ResolveService<IMainHandler>().PersonalSessionOpened(pin);
    }

    [JsonRpcMethod("openPersonalSession")]
    public async Task<Data.DTO.Dictionaries.Employees.Employee> OpenPersonalSession(string pin)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().OpenPersonalSession(pin);
    }

    [JsonRpcMethod("closePersonalSession")]
    public async Task<bool> ClosePersonalSession(Guid employeeId)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().ClosePersonalSession(employeeId);
    }

    [JsonRpcMethod("kitchens")]
    public async Task<EntityData<Data.DTO.Dictionaries.Kitchens.Kitchen>> GetKitchens()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetKitchens();
    }

    [JsonRpcMethod("warehouses")]
    public async Task<EntityData<Data.DTO.Dictionaries.Warehouses.Warehouse>> GetWarehouses()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetWarehouses();
    }
    
    [JsonRpcMethod("documentTypes")]
    public async Task<EntityData<Data.DTO.Dictionaries.Documents.DocumentType>> GetDocumentTypes()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetDocumentTypes();
    }
    
    [JsonRpcMethod("documents")]
    public async Task<EntityData<Data.DTO.Dictionaries.Documents.PosDocuments.PosDocument>> GetDocuments(List<Data.DTO.Enums.PosEnums.SendingStatus> statuses = null)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetDocuments(statuses);
    }

    [JsonRpcMethod("documentById")]
    public async Task<Data.DTO.Dictionaries.Documents.PosDocuments.PosDocument> GetDocumentById(Guid documentId)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetDocumentById(documentId);
    }

    [JsonRpcMethod("labels")]
    public async Task<EntityData<Data.DTO.Dictionaries.Labels.PrintableLabel>> GetLabels()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetLabels();
    }

    [JsonRpcMethod("setLabel")]
    public async Task<bool> SetPrintTemplate(int id, string name)
    {
        // Both the numeric id and the name go to the handler, which returns only a success flag.
        return await ServiceFactory.ResolveService<IMainHandler>().SetPrintTemplate(id, name);
    }

    [JsonRpcMethod("calibrate")]
    public async Task<bool> CalibratePrinter()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().CalibratePrinter();
    }
    
    [JsonRpcMethod("reprint")]
    public async Task<Data.DTO.Dictionaries.Documents.PosDocuments.PosDocument> ReprintDocumentProducts(Guid documentId)
    {
        // Returns the whole document rather than a flag.
        return await ServiceFactory.ResolveService<IMainHandler>().ReprintDocumentProducts(documentId);
    }
    
    [JsonRpcMethod("printSticker")]
    public async Task<bool> PrintSticker(Data.DTO.Dictionaries.Documents.PosDocuments.PosDocumentProduct documentProduct)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().PrintSticker(documentProduct);
    }

    [JsonRpcMethod("menu")]
    public async Task<EntityData<Data.DTO.Dictionaries.Menu.PosMenu.Menu>> GetAllMenu(List<Data.DTO.Enums.ServerEnums.ProductType> productTypes = null)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetAllMenu(productTypes);
    }

    [JsonRpcMethod("menuById")]
    public async Task<Data.DTO.Dictionaries.Menu.PosMenu.Menu> GetMenuById(
        Guid menuId,
        List<Data.DTO.Enums.ServerEnums.ProductType> productTypes = null)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetMenuById(menuId, productTypes);
    }

    [JsonRpcMethod("search")]
    public async Task<List<Data.DTO.Dictionaries.Menu.PosMenu.Product>> SearchPositions(Guid menuId, string query, List<Data.DTO.Enums.ServerEnums.ProductType> productTypes = null)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().SearchPositions(menuId, query, productTypes);
    }

    [JsonRpcMethod("orders")]
    public async Task<EntityData<Data.DTO.Dictionaries.Orders.PosOrders.PosOrder>> GetOrders(
        List<Data.DTO.Enums.PosEnums.OrderStatus> statuses = null)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetOrders(statuses);
    }

    [JsonRpcMethod("orderById")]
    public async Task<Data.DTO.Dictionaries.Orders.PosOrders.PosOrder> GetOrderById(Guid orderId)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetOrderById(orderId);
    }

    [JsonRpcMethod("changeOrderStatus")]
    public async Task<Data.DTO.Dictionaries.Orders.PosOrders.PosOrder> ChangeOrderStatus(Guid orderId)
    {
        // Only the order id is sent; the new status is chosen by the handler.
        return await ServiceFactory.ResolveService<IMainHandler>().ChangeOrderStatus(orderId);
    }

    [JsonRpcMethod("stopList")]
    public async Task<StopListEntity> GetStopList()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().GetStopList();
    }

    [JsonRpcMethod("updateStopList")]
    public async Task<bool> UpdateStopList(List<Data.DTO.Dictionaries.Menu.PosStopList.PosStoppedProduct> stoppedProducts)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().UpdateStopList(stoppedProducts);
    }
    
    [JsonRpcMethod("createControlInventory")]
    public async Task<Data.DTO.Dictionaries.Documents.PosDocuments.PosDocument> CreateControlInventory()
    {
        return await ServiceFactory.ResolveService<IMainHandler>().CreateControlInventory();
    }
    
    /// <summary>
    /// The values -1 and null mark a parameter as not supplied. The branches are checked in a fixed
    /// order: update first, then creation from an order, then creation for a purpose.
    /// </summary>
    [JsonRpcMethod("addOrUpdate")]
    public async Task<Data.DTO.Dictionaries.Documents.PosDocuments.PosDocument> AddOrUpdate(
        int documentTypeId = -1,
        Data.DTO.Enums.ServerEnums.DocumentPurpose documentPurpose = Data.DTO.Enums.ServerEnums.DocumentPurpose.None,
        List<Data.DTO.Dictionaries.Documents.PosDocuments.PosDocumentProduct> products = null, 
        int warehouseId = -1,
        int targetKitchenId = -1,
        string documentId = null,
        string orderId = null,
        string comment = null)
    {
        var handler = ServiceFactory.ResolveService<IMainHandler>();
        
        // The update path needs a non-empty documentId and a products list, and it does not use
        // documentTypeId, documentPurpose, orderId or comment. With documentId set but products
        // null, the call falls through and is handled as a create.
        if (!string.IsNullOrEmpty(documentId) 
            && products != null)
        {
            return await handler.UpdateDocument(
                documentId, 
                products,
                targetKitchenId, 
                warehouseId);
        }
        else if (documentTypeId == -1)
        {
            throw new Get.Component.JsonRpc.Exceptions.JsonRpcException(
                (int)RpcErrorCode.BadRequest,
                $"Field \"{nameof(documentTypeId)}\" can be null only for update document.");
        }

        // Creating from an order comes before any purpose check. When orderId is set, only
        // documentTypeId and orderId are sent; purpose, products, warehouseId, targetKitchenId and
        // comment are ignored, and none of the checks below apply.
        if (!string.IsNullOrEmpty(orderId))
            return await handler.CreateDocument(documentTypeId, orderId);

        // From here on the document is built from the supplied products, so a purpose other than
        // None is required.
        if (documentPurpose == Data.DTO.Enums.ServerEnums.DocumentPurpose.None)
        {
            throw new Get.Component.JsonRpc.Exceptions.JsonRpcException(
                (int)RpcErrorCode.BadRequest,
                $"Field \"{nameof(documentPurpose)}\" can be null only for update document.");
        }

        if (products == null)
        {
            throw new Get.Component.JsonRpc.Exceptions.JsonRpcException((int)RpcErrorCode.BadRequest, $"Field \"{nameof(products)}\" can not be null.");
        }
        
        // The ShipmentFromStorage purpose requires warehouseId; targetKitchenId is not passed on.
        if (documentPurpose == Data.DTO.Enums.ServerEnums.DocumentPurpose.ShipmentFromStorage)
    {
        // Example: documentTypeId 2, purpose ShipmentFromStorage, products given and warehouseId
        // left at -1 raises BadRequest, while warehouseId 7 reaches the handler.
        if (warehouseId == -1)
        {
            throw new Get.Component.JsonRpc.Exceptions.JsonRpcException((int)RpcErrorCode.BadRequest, $"Field \"{nameof(warehouseId)}\" can not be null for document purpose \"{Data.DTO.Enums.ServerEnums.DocumentPurpose.ShipmentFromStorage}\".");
        }

        return await handler.CreateDocument(
            documentTypeId,
            documentPurpose,
            products,
            warehouseId: warehouseId,
            comment: comment);
    }
    
    // The ShipmentToProduction purpose requires targetKitchenId; warehouseId is not passed on.
    if (documentPurpose == Data.DTO.Enums.ServerEnums.DocumentPurpose.ShipmentToProduction)
    {
        if (targetKitchenId == -1)
        {
            throw new Get.Component.JsonRpc.Exceptions.JsonRpcException((int)RpcErrorCode.BadRequest, $"Field \"{nameof(targetKitchenId)}\" can not be null for document purpose \"{Data.DTO.Enums.ServerEnums.DocumentPurpose.ShipmentToProduction}\".");
        }
        
        return await handler.CreateDocument(
            documentTypeId,
            documentPurpose,
            products,
            targetKitchenId: targetKitchenId,
            comment: comment);
    }

    // Any other purpose creates the document with neither warehouseId nor targetKitchenId, even if
    // the caller sent them. Comment is passed on all three purpose paths.
    return await handler.CreateDocument(
        documentTypeId,
        documentPurpose,
        products,
        comment: comment);
    }
    
    [JsonRpcMethod("send")]
    public async Task<Data.DTO.Dictionaries.Documents.PosDocuments.PosDocument> SendDocument(Guid documentId)
    {
        // Takes the document id as a Guid, whereas addOrUpdate accepts documentId as a string.
        return await ServiceFactory.ResolveService<IMainHandler>().SendDocument(documentId);
    }
    
    [JsonRpcMethod("notifications")]
    public async Task<EntityData<Data.DTO.Dictionaries.Notifications.NotificationInfo>> GetNotifications(
        List<Data.DTO.Enums.PosEnums.SignalR.NotificationType> notificationTypes = null)
    {
        // notificationTypes is optional with a null default, like the other filter lists.
        return await ServiceFactory.ResolveService<IMainHandler>().GetNotifications(notificationTypes);
    }

    [JsonRpcMethod("confirmNotification")]
    public async Task<bool> ConfirmNotification(Guid notificationId)
    {
        return await ServiceFactory.ResolveService<IMainHandler>().ConfirmNotification(notificationId);
    }

    [JsonRpcMethod("cookingPlan")]
    public async Task<List<Data.DTO.Dictionaries.Plans.CookingPlanItem>> GetCookingPlan(DateTime date)
    {
        // The date is passed through as received; its time part is not trimmed here.
        return await ServiceFactory.ResolveService<IMainHandler>().GetCookingPlan(date);
    }

    [JsonRpcMethod("updateCookingStatus")]
    public async Task<Data.DTO.Enums.PosEnums.CookingStatus> UpdateCookingStatus(Guid documentId, Guid productId)
    {
        // The RPC name speaks of cooking status but the handler call is UpdateProductStatus. Both
        // the document id and the product id are passed, and the handler's CookingStatus result is
        // returned.
        return await ServiceFactory.ResolveService<IMainHandler>().UpdateProductStatus(documentId, productId);
    }
}
