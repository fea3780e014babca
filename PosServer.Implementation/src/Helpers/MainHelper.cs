/*
 * Handles the server's main operations: the default catalog list, kitchen label printing, sending
 * documents to the backend, pushing notifications to terminals over WebSockets, and reporting
 * versions. Both batch print methods call PrintDocumentPosition for each product. That method
 * looks the product up through the menu helper, fills the label's ZPL template and hands it to the
 * printer service. A lookup failure comes back as a JsonRpcException, which the batch methods log
 * and turn into an unprinted product, so the batch keeps going.
 */
using Get.Component.JsonRpc.Exceptions;
using Get.Component.JsonRpc.Handler;
using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Notifications;
using PosServer.Data.DTO.Enums;
using PosServer.Data.DTO.Exceptions;
using PosServer.Data.DTO.Interfaces;
using PosServer.Data.DTO.Requests;
using PosServer.Data.DTO.Responses;
using PosServer.Data.DTO.WS.DTOs;
using PosServer.Data.Interfaces.Helpers;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Core;
using PosServer.Implementation.Core.ApiEndPoints;
using PosServer.Implementation.Extensions;
using PosServer.Implementation.Handlers;
using PosServer.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Document = PosServer.Data.DTO.Dictionaries.Documents.Document;
using PrintStatus = PosServer.Data.DTO.Enums.PosEnums.PrintStatus;
using ConnectionType = PosServer.Data.DTO.Enums.PosEnums.ConnectionType;
using RpcErrorCode = PosServer.Data.DTO.Enums.PosEnums.RpcErrorCode;

namespace PosServer.Implementation.Helpers
{
    public class MainHelper : IMainHelper
    {
        /// <summary>
        /// DI segment
        /// </summary>
        #region DI
        private ILogService _log;
        private IMenuHelper _menuHelper;
        private IPrinterService _printerService;
        private IServerConnectionService _serverConnectionService;
		private IDownloadService _downloadService;
        /// <summary>
        /// Passed to each WebSocket SendAsync call in SendNotification, together with the
        /// notification and the method name.
        /// </summary>
        private JsonRpcHandler _jsonRpcHandler;

        /// <summary>
        /// Default ctor.
        /// </summary>
        /// <param name="log">Service for logging.</param>
        /// <param name="menuHelper">Helper for menu.</param>
        /// <param name="printerService">Service for managing printers.</param>
        /// <param name="serverConnectionService">Service for managing <i>HTTP</i> connection.</param>
        public MainHelper(ILogService log,
                          IMenuHelper menuHelper,
                          IPrinterService printerService,
                          IServerConnectionService serverConnectionService,
						  IDownloadService downloadService,
                          JsonRpcHandler jsonRpcHandler)
        {
            _log = log;
            _menuHelper = menuHelper;
            _printerService = printerService;
            _serverConnectionService = serverConnectionService;
			_downloadService = downloadService;
            _jsonRpcHandler = jsonRpcHandler;
        }
        #endregion

        /// <inheritdoc/>
        public List<Catalog> GetDefaultCatalogs()
        {
            // A new list is built on each call. Name is a fixed identifier, mostly a resource
            // property name taken with nameof, so it does not change with language. Title is the
            // localized text. Date is null in all eight entries.
            return new List<Catalog>
            {
				new() { Date = null, Name = nameof(UIResources.DocumentTypes), Title = UIResources.DocumentTypesCatalogName },
				new() { Date = null, Name = nameof(UIResources.Employees), Title = UIResources.EmployeesCatalogName },
				new() { Date = null, Name = nameof(UIResources.Nomenclature), Title = UIResources.NomenclatureCatalogName },
				new() { Date = null, Name = nameof(UIResources.Labels), Title = UIResources.LabelsCatalogName },
				new() { Date = null, Name = nameof(UIResources.Documents), Title = UIResources.DocumentsCatalogName },
                new() { Date = null, Name = "Quests", Title = UIResources.QuestsCatalogName },
                new() { Date = null, Name = nameof(UIResources.Notifications), Title = UIResources.NotificationsCatalogName },
                new() { Date = null, Name = nameof(UIResources.Warehouses), Title = UIResources.WarehousesCatalogName }
            };
        }

        /// <inheritdoc/>
        public PosDocument PrintDocumentPositions(PrintableLabel printableLabel, PosDocument posDocument, KitchenInfo kitchenInfo)
        {
            // NotPrintedProducts is only appended to here and never cleared, so running this again
            // on the same document adds another entry for each product that fails again.
            foreach (var product in posDocument.Products)
            {
                // Each product is printed on its own label; a false result, or a product missing
                // from the menu, leaves the product in the list for a later reprint.
                bool result;
                // Catches the missing-product error and the empty-menu error raised by the menu
                // helper. Every other exception has already been turned into false inside
                // PrintDocumentPosition.
                try { result = PrintDocumentPosition(printableLabel, product, kitchenInfo); }
                catch (JsonRpcException ex) { _log.Error(ex.Message); result = false; }
                if (!result) posDocument.NotPrintedProducts.Add(product);
            }
            // Status is set only after every product has been tried, so one failed label never
            // stops the rest. An empty product list yields Printed, and items already in
            // NotPrintedProducts keep the status IsNeeded.
            posDocument.PrintStatus = posDocument.NotPrintedProducts.Count == 0 ? PrintStatus.Printed : PrintStatus.IsNeeded;
            // The document passed in is returned, changed in place.
            return posDocument;
        }

        /// <inheritdoc/>
        public List<PosDocumentProduct> PrintNotPrintedDocumentPositions(PrintableLabel printableLabel, List<PosDocumentProduct> products, KitchenInfo kitchenInfo)
        {
            // Unlike PrintDocumentPositions, this leaves the input list and any document status
            // untouched. It returns a new list of only the products that failed again, which is
            // empty when all of them print.
            List<PosDocumentProduct> notPrintedProducts = new();
            foreach (var product in products)
            {
                bool result;
                try { result = PrintDocumentPosition(printableLabel, product, kitchenInfo); }
                catch (JsonRpcException ex) { _log.Error(ex.Message); result = false; }
                if (!result) notPrintedProducts.Add(product);
            }
            return notPrintedProducts;
        }

        /// <inheritdoc/>
        public bool PrintDocumentPosition(PrintableLabel printableLabel, PosDocumentProduct documentProduct, KitchenInfo kitchenInfo)
        {
            // The catch filter below lets JsonRpcException, such as the missing-product error,
            // reach the caller. Any other failure in lookup, template filling or sending is logged
            // and reported as false.
            try
            {
                // A missing product is turned into error 7504 rather than printing a label with empty
                // fields.
                var product = _menuHelper.GetProductById(documentProduct.Id) ?? throw
                    new JsonRpcException((int)RpcErrorCode.ProductNotFoundOrNull, string.Format(UIResources.ProductNotFoundOrNullByNameAndId, documentProduct.Name, documentProduct.Id));
                // The label's ZPL template is filled with values from the order line, the menu
                // product and the kitchen, then sent as one command.
                var result = _printerService.SendCommand(printableLabel.ZplCode.ReplaceInterpolationInZplCommand(documentProduct, product, kitchenInfo));
                if (!result)
                {
                    _log.Error($"Failed print \"{product.Name}\" ({product.Id}).");
                }
                return result;
            }
            catch (Exception ex) when (ex is not JsonRpcException)
            {
                _log.Error(ex, "Unknow error when printing document position.");
                return false;
            }
        }

        /// <inheritdoc/>
        public async Task<Guid?> SendDocument(Document document)
        {
            try
            {
                // A null response becomes a JsonRpcException. That exception falls outside the
                // catch filter, so it reaches the caller. Only WebException and
                // HttpRequestException are reduced to a null result.
                var response = await _serverConnectionService.SendDocument<CreateDocumentRequest, CreateDocumentResponse>((CreateDocumentRequest)document)
                    ?? throw new JsonRpcException((int)RpcErrorCode.DocumentErrorSending, UIResources.DocumentSendingFailed);
                return response.Data.Id;
            }
            catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
            {
                _log.Error(ex);
                return null;
            }
        }

        /// <inheritdoc/>
        public async Task<bool> SendNotification(NotificationInfo notificationInfo)
        {
            // Takes the terminal connections whose socket is open right now and copies them into a
            // new dictionary, so the loop runs over a fixed set. A socket that closes before its
            // send is handled by the catch below.
            var connections = WebsocketHandler.GetExternalConnections<IConnectionInfo>(ConnectionType.Terminal)
                                              .Where(c => c.Value.WebSocket.State == WebSocketState.Open)
                                              .ToDictionary();
            if (connections.Count == 0)
            {
                _log.Error("Active connections not found. Notification can not be send.");
                return false;
            }
            Dictionary<Guid, bool> result = new();
            foreach (var connection in connections)
            {
                try
                {
                    // Sends are awaited one after another. A failure on one connection is recorded
                    // and the loop moves on.
                    await connection.Value.WebSocket.SendAsync(_jsonRpcHandler, notificationInfo, WebSocketEndPoints.NotificationMethod);
                    result.Add(connection.Key, true);
                }
                catch (Exception ex)
                {
                    // The inner exception's message is logged in place of the outer one when there
                    // is one.
                    _log.Error($"Error send notification to connection \"{connection.Key}\":\"{ex.InnerException?.Message ?? ex.Message}\".");
                    result.Add(connection.Key, false);
                }
            }
            // For example, three open terminals with one failed send still give true. The result
            // is false only when every send failed.
            return result.Any(r => r.Value);
        }

        /// <inheritdoc/>
        public async Task<string> GetAvailableVersion()
        {
            var versions = await _downloadService.GetAvailableVersionsAsync(CoreData.ShortProjectName);
            // Reports the largest key by its default ordering. A null dictionary or a null maximum
            // gives "Unknown".
            return versions?.Keys.Max()?.ToString() ?? "Unknown";
        }

        /// <inheritdoc/>
        public async Task<string> GetCurrentVersion()
        {
            return typeof(ImplementationProgram).Assembly.GetName().Version.ToString(3);
        }
    }
}
