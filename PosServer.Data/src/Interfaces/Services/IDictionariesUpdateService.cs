using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Dictionaries.Employees;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Dictionaries.Warehouses;
using PosServer.Data.DTO.Repository;

namespace PosServer.Data.Interfaces.Services;

/// <summary>
/// Fetches the catalogs from the central server and stores them for the terminal.
/// </summary>
public interface IDictionariesUpdateService
{
    Task<PosOrder?> GetOrderById(Guid orderId);
    Task<EntityData<PosOrder>?> UpdateOrders();
    Task<EntityData<Employee>?> UpdateEmployees();
    Task<EntityData<DocumentType>?> UpdateDocumentTypes();
    Task<EntityData<Menu>?> UpdateMenu();
    Task<EntityData<PrintableLabel>?> UpdateLabels();
    Task<EntityData<Kitchen>?> UpdateKitchens();
    Task<EntityData<Warehouse>?> UpdateWarehouses();
    Task<StopListEntity?> UpdateStopList();
}
