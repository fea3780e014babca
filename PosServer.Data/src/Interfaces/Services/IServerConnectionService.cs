namespace PosServer.Data.Interfaces.Services;

/// <summary>
/// Calls the central server's HTTP API; each method reads the answer as the given result type.
/// </summary>
public interface IServerConnectionService
{
    Task<TResult?> GetSettings<TRequest, TResult>(Guid terminalId);
    Task<TResult?> GetKitchens<TResult>();
    Task<TResult?> GetWarehouses<TResult>(int pageNumber);
    Task<TResult?> GetUsers<TResult>();
    Task<TResult?> CreateOrUpdatePersonalShift<TRequest, TResult>(Guid employeeId, TRequest body);
    Task<TResult?> GetDocumentTypes<TResult>();
    Task<TResult?> SendDocument<TRequest, TResult>(TRequest body);
    Task<TResult?> GetProducts<TResult>(int pageNumber);
    Task<TResult?> GetProductsLists<TResult>();
    Task<TResult?> GetStopList<TResult>();
    Task<TResult?> UpdateStopList<TRequest, TResult>(TRequest body);
    Task<TResult?> GetProductsImages<TResult>(int pageNumber);
    Task<TResult?> GetProductsPrices<TResult>(int pageNumber);
    Task<TResult?> GetOrders<TResult>();
    Task<TResult?> GetOrder<TResult>(Guid orderId);
    Task<TResult?> GetPrintableLabels<TResult>();
}
