/*
 * Pulls catalog data for the connected terminal from the server (orders, employees, document
 * types, menu, printable labels, kitchens, warehouses and the stop list) and stores it in the
 * terminal repository. Every public method first reads the terminal from the repository and
 * returns null if there is none. It then calls the server connection service, writes through an
 * AddOrUpdate call keyed by the terminal Id, and returns what the repository holds afterwards
 * rather than the raw server data. Orders are converted against the stored menu, so the menu must
 * be stored before orders can be fetched, and the menu build reads the stored stop list.
 * Exceptions raised inside each method's try block are logged and turned into a null result.
 */
using PosServer.Data.DTO.Dictionaries.Employees;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Menu.Images;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Menu.PosStopList;
using PosServer.Data.DTO.Dictionaries.Menu.Prices;
using PosServer.Data.DTO.Dictionaries.Menu.Products;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Dictionaries.Warehouses;
using PosServer.Data.DTO.Repository;
using PosServer.Data.DTO.Responses;
using PosServer.Data.DTO.Responses.DTOs;
using PosServer.Data.Interfaces.Services;
using PosServer.Implementation.Converters;
using System;
using PosOrders = PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using Documents = PosServer.Data.DTO.Dictionaries.Documents;
using Employees = PosServer.Data.DTO.Dictionaries.Employees;
using Kitchens = PosServer.Data.DTO.Dictionaries.Kitchens;
using Labels = PosServer.Data.DTO.Dictionaries.Labels;
using Menu = PosServer.Data.DTO.Dictionaries.Menu;
using Orders = PosServer.Data.DTO.Dictionaries.Orders;
using StopList = PosServer.Data.DTO.Dictionaries.Menu.StopList;
using PosMenu = PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosStopList = PosServer.Data.DTO.Dictionaries.Menu.PosStopList;
using Warehouses = PosServer.Data.DTO.Dictionaries.Warehouses;
using Enums = PosServer.Data.DTO.Enums;
using PosServer.Data.DTO.Enums.PosEnums;

namespace PosServer.Implementation.Services
{
    /// <summary>
    /// Service that implements all the logic for receiving data about catalogs.
    /// </summary>
    public class CatalogsUpdateService : IDictionariesUpdateService
    {
        #region Data
        /// <summary>
        /// Service for writing logs.
        /// </summary>
        private ILogService m_log;

        /// <summary>
        /// Service for working with terminal data repository.
        /// </summary>
        private IRepositoryService m_repositoryService;

        /// <summary>
        /// Service for connecting to the server.
        /// </summary>
        private IServerConnectionService m_serverConnects;
        #endregion





        #region Construction and destruction
        /// <summary>
        /// The main constructor.
        /// </summary>
        /// <param name="log">Service for writing logs.</param>
        /// <param name="repositoryService">Service for working with terminal data repository.</param>
        /// <param name="serverConnectionService">Service for connecting to the server.</param>
        public CatalogsUpdateService(ILogService log, IRepositoryService repositoryService, IServerConnectionService serverConnectionService)
        {
            // The three dependencies are stored as given, with no null checks, and are shared by
            // every method of the service.
            m_log = log;
            m_repositoryService = repositoryService;
            m_serverConnects = serverConnectionService;
        }
        #endregion





        #region Interfaces implementations
        #region IDictionariesUpdateService
        /// <summary>
        /// Get a order by id.
        /// </summary>
        /// <param name="orderId">Order id.</param>
        /// <returns>Pos order.</returns>
        public async Task<PosOrders.PosOrder?> GetOrderById(Guid orderId)
        {
            // Fetches one order from the server, converts it against the terminal's stored menus
            // and writes it, then returns the stored copy. Unlike UpdateOrders, this path does not
            // filter menus by IsEnabled, and it calls AddOrUpdateOrder even when an order with
            // that Id is already stored.
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update orders is impossible.");
                    return null;
                }

                // A null response ends the call with a "not found" log entry. The log does not
                // tell whether the request failed or the id is unknown.
                OrderByIdResponse? ordersResponse = await m_serverConnects.GetOrder<OrderByIdResponse>(orderId);
                if (ordersResponse == null)
                {
                    m_log.Error($"Order with id \"{orderId}\" not found.");
                    return null;
                }

                var menuEntity = m_repositoryService.GetAllMenu(terminalEntity.Id);
                if (menuEntity?.Entities == null)
                {
                    m_log.Error($"Not found menu for terminal with id \"{terminalEntity.Id}\"");
                    return null;
                }
                // Conversion needs at least one menu to resolve the order's products against, so
                // an empty menu list stops here even though the order itself was already received.
                if (menuEntity.Entities.Count == 0)
                {
                    m_log.Error($"Not found availibale menu for terminal wit id \"{terminalEntity.Id}\".");
                    return null;
                }

                // A freshly fetched order is always stored as Available, whatever status it had
                // on the server.
                var posOrder = OrderConverter.GetPosOrder(ordersResponse.Data, menuEntity.Entities, OrderStatus.Available);
                if (posOrder == null)
                {
                    m_log.Error($"Error converting order from server to pos order.");
                    return null;
                }
                m_repositoryService.AddOrUpdateOrder(terminalEntity.Id, posOrder);    // Add or update the order in the repository
                // The result is read back from the repository by the converted order's Id, so the
                // caller gets the stored form rather than the converter's output.
                return m_repositoryService.GetOrderById(terminalEntity.Id, posOrder.Id);
            }
            catch (Exception ex)
            {
                // Any exception, whether from the server call, the converter or the repository, is
                // logged and reported as null like the other failure paths.
                m_log.Error(ex, "Error receiving order.");
                return null;
            }
        }

        /// <summary>
        /// Update orders.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<EntityData<PosOrders.PosOrder>?> UpdateOrders()
        {
            // Adds server orders that are not yet stored. Orders already in the repository with
            // the same Id are left untouched, so server-side changes to a known order do not reach
            // the terminal through this method.
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update orders is impossible.");
                    return null;
                }

                var menuEntity = m_repositoryService.GetAllMenu(terminalEntity.Id);
                if (menuEntity?.Entities == null)
                {
                    m_log.Error($"Not found menu for terminal with id \"{terminalEntity.Id}\".");
                    return null;
                }
                // Only menus with IsEnabled set are offered to the converter. If none are enabled,
                // the update stops before the server is contacted at all.
                menuEntity.Entities = menuEntity.Entities.Where(m => m.IsEnabled).ToList() ?? new List<PosMenu.Menu>();
                if (menuEntity.Entities.Count == 0)
                {
                    m_log.Error($"Not found availibale menu for terminal wit id \"{terminalEntity.Id}\".");
                    return null;
                }

                // Get orders from server
                OrdersResponse? ordersResponse = await m_serverConnects.GetOrders<OrdersResponse>();
                // An empty order list is logged as an error and returns null without reading the
                // repository, exactly like a failed request.
                if (ordersResponse?.Data?.Records == null || ordersResponse.Data.Records.Count == 0)
                {
                    m_log.Error($"No data by orders from server.");
                    return null;
                }
                foreach (Orders.Order order in ordersResponse.Data.Records)
                {
                    var existsOrder = m_repositoryService.GetOrderById(terminalEntity.Id, order.Id);
                    if (existsOrder == null)
                    {
                        var posOrder = OrderConverter.GetPosOrder(order, menuEntity.Entities, OrderStatus.Available);
                        if (posOrder == null)
                        {
                            m_log.Error($"Error converting server order to pos order for order with id \"{order.Id}\".");
                            // One order that fails conversion is skipped with a log entry, and the
                            // remaining orders in the response are still processed.
                            continue;
                        }
                        m_repositoryService.AddOrUpdateOrder(terminalEntity.Id, posOrder);    // Add or update the order in the repository
                    }
                }

                return m_repositoryService.GetOrders(terminalEntity.Id);    // Получение данных из репозитория
            }
            catch (Exception ex)
            {
                m_log.Error(ex, "Error update orders.");
                return null;
            }
        }

        /// <summary>
        /// Update employees.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<EntityData<Employees.Employee>?> UpdateEmployees()
        {
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update employees is impossible.");
                    return null;
                }

                // Get employees from server
                EmployeesResponse? employeesResponse = await m_serverConnects.GetUsers<EmployeesResponse>();
                // The employee list is required to be non-empty; an empty server list returns null
                // before any write, so the stored employees are never replaced by an empty set.
                if (employeesResponse?.Data == null || employeesResponse.Data.Records.Count == 0)
                {
                    m_log.Error($"No data by employees from server.");
                    return null;
                }
                // The whole record list is handed to the repository in a single call keyed by the
                // terminal Id.
                m_repositoryService.AddOrUpdateEmployees(terminalEntity.Id, employeesResponse.Data.Records);    // Add or update the employees in the repository

                return m_repositoryService.GetEmployees(terminalEntity.Id);    // Получение данных из репозитория
            }
            catch (Exception ex)
            {
                m_log.Error(ex, "Error update employees.");
                return null;
            }
        }

        /// <summary>
        /// Update document types.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<EntityData<Documents.DocumentType>?> UpdateDocumentTypes()
        {
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update document types is impossible.");
                    return null;
                }

                // Get document types from server
                DocumentTypesResponse? documentTypesResponse = await m_serverConnects.GetDocumentTypes<DocumentTypesResponse>();
                // Same flow as the employees update: an empty or missing server list ends the call
                // with null and leaves the stored document types as they were.
                if (documentTypesResponse?.Data == null || documentTypesResponse.Data.Records.Count == 0)
                {
                    m_log.Error($"No data by document types from server.");
                    return null;
                }
                m_repositoryService.AddOrUpdateDocumentTypes(terminalEntity.Id, documentTypesResponse.Data.Records);    // Add or update the document types in the repository

                return m_repositoryService.GetDocumentTypes(terminalEntity.Id);    // Получение данных из репозитория
            }
            catch (Exception ex)
            {
                m_log.Error(ex, "Error update document types.");
                return null;
            }
        }

        /// <summary>
        /// Update menu.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<EntityData<PosMenu.Menu>?> UpdateMenu()
        {
            // Builds the menu from four server sources (product images, products, product lists
            // and prices) plus the locally stored stop list, then stores one menu per product
            // list. Images, products and prices are read page by page, while product lists come in
            // a single call.
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update menu is impossible.");
                    return null;
                }

                // Get images from server
                int i = 1;
                // Paging rule used here and below: pageCount starts at 1 so the first page is
                // always requested, and each response's AllPageCount then sets the bound. If page
                // 1 reports AllPageCount 3, pages 2 and 3 follow. If it reports 0, the loop ends
                // after page 1 and page 1's records are still kept.
                int pageCount = 1;
                List<ProductImage> images = new List<ProductImage>();
                for (; i <= pageCount; i++)
                {
                    ImagesResponse? imagesResponse = await m_serverConnects.GetProductsImages<ImagesResponse>(i);
                    // For images, a missing or empty page only ends the loop. The images gathered
                    // so far are kept and the menu is still built, possibly with no images at all.
                    if (imagesResponse?.Data?.Records == null || imagesResponse.Data.Records.Count == 0)
                        break;
                    pageCount = imagesResponse.Data.AllPageCount;
                    images.AddRange(imagesResponse.Data.Records);
                }
                // Get products from server
                i = 1;
                pageCount = 1;
                List<ProductItem> products = new List<ProductItem>();
                for (; i <= pageCount; i++)
                {
                    ProductsResponse? productsResponse = await m_serverConnects.GetProducts<ProductsResponse>(i);
                    // Products are required: a missing or empty response on any page aborts the
                    // whole menu update. Pages already read are discarded and nothing is written.
                    if (productsResponse?.Data?.Records == null || productsResponse.Data.Records.Count == 0)
                    {
                        m_log.Error($"Products not found.");
                        return null;
                    }
                    pageCount = productsResponse.Data.AllPageCount;
                    products.AddRange(productsResponse.Data.Records);
                }
                // Get productsLists from server
                ProductsListsResponse? productsListsResponse = await m_serverConnects.GetProductsLists<ProductsListsResponse>();
                // Product lists drive the result, since each one becomes a menu, so an empty
                // response leaves nothing to build and the update stops before any write.
                if (productsListsResponse?.Data?.Records == null || productsListsResponse.Data.Records.Count == 0)
                {
                    m_log.Error($"No data by products lists from server.");
                    return null;
                }
                // Get prices
                i = 1;
                pageCount = 1;
                List<ProductPrice> prices = new List<ProductPrice>();
                for (; i <= pageCount; i++)
                {
                    ProductsPricesResponse? productsPricesResponse = await m_serverConnects.GetProductsPrices<ProductsPricesResponse>(i);
                    // Prices follow the same rule as products: any empty page aborts the update
                    // before anything is stored.
                    if (productsPricesResponse?.Data?.Records == null || productsPricesResponse.Data.Records.Count == 0)
                    {
                        m_log.Error($"Products not found.");
                        return null;
                    }
                    pageCount = productsPricesResponse.Data.AllPageCount;
                    prices.AddRange(productsPricesResponse.Data.Records);
                }

                // Get stop-list
                StopListEntity? stopListRepository = m_repositoryService.GetStopList(terminalEntity.Id);
                if (stopListRepository == null)
                {
                    // A missing stored stop list is replaced by an empty in-memory one used only
                    // for conversion; it is not saved here.
                    stopListRepository = new StopListEntity() { LastUpdate = DateTime.Now, Entities = new List<PosStoppedProduct>(), Status = SendingStatus.NotSend};
                }

                // Create products
                List<Menu.PosMenu.Menu> menus = new List<Menu.PosMenu.Menu>();
                // The previously stored menus are read before the write so that each rebuilt menu
                // can inherit the local Id of the stored menu whose ExternalId equals the product
                // list's Id.
                EntityData<Menu.PosMenu.Menu> oldMenu = m_repositoryService.GetAllMenu(terminalEntity.Id);
                foreach (Menu.ProductsList productsList in productsListsResponse.Data.Records)
                {
                    Menu.PosMenu.Menu? storedMenu = oldMenu?.Entities?.FirstOrDefault(menu => menu.ExternalId.Equals(productsList.Id));
                    // For every product list, the converter receives the complete product, image
                    // and price collections and the full stop-list entries, not a pre-filtered
                    // subset.
                    Menu.PosMenu.Menu newMenu = MenuConverter.ConvertToMenu(productsList, products, images, prices, stopListRepository.Entities);
                    if (storedMenu == null)
                        menus.Add(newMenu);
                    else
                    {
                        // Copying the stored Id means AddOrUpdateMenu receives a menu carrying the
                        // existing local Id instead of the one set by the converter. Menus with no
                        // stored match keep the converter's Id.
                        newMenu.Id = storedMenu.Id;
                        menus.Add(newMenu);
                    }
                }

                // Only menus for product lists present in this server response are in the
                // collection passed to the repository.
                m_repositoryService.AddOrUpdateMenu(terminalEntity.Id, menus);    // Add or update the menu in the repository

                return m_repositoryService.GetAllMenu(terminalEntity.Id);    // Получение данных из репозитория
            }
            catch (Exception ex)
            {
                m_log.Error(ex, "Error update products.");
                return null;
            }
        }

        /// <summary>
        /// Update labels.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<EntityData<Labels.PrintableLabel>?> UpdateLabels()
        {
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update labels is impossible.");
                    return null;
                }

                // Get labels from server
                PrintableLabelsResponse? printableLabelsResponse = await m_serverConnects.GetPrintableLabels<PrintableLabelsResponse>();
                if (printableLabelsResponse?.Data?.Records == null || printableLabelsResponse.Data.Records.Count == 0)
                {
                    m_log.Error($"No data by pintable labels from server.");
                    return null;
                }
                // The label records are written in one call. An empty server list never reaches
                // this line, so stored labels are not cleared by an empty response.
                m_repositoryService.AddOrUpdatePrintableLabels(terminalEntity.Id, printableLabelsResponse.Data.Records);    // Add or update the pintable labels in the repository

                return m_repositoryService.GetPrintableLabels(terminalEntity.Id);    // Получение данных из репозитория
            }
            catch (Exception ex)
            {
                m_log.Error(ex, "Error update labels.");
                return null;
            }
        }

        /// <summary>
        /// Update kitchens.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<EntityData<Kitchens.Kitchen>?> UpdateKitchens()
        {
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update kitchens is impossible.");
                    return null;
                }

                // Get kitchens from server
                KitchensResponse? kitchensResponse = await m_serverConnects.GetKitchens<KitchensResponse>();
                if (kitchensResponse?.Data?.Records == null || kitchensResponse.Data.Records.Count == 0)
                {
                    m_log.Error($"No data by kitchens from server.");
                    return null;
                }
                // As with labels, the kitchens are written only when the server returned at least
                // one record.
                m_repositoryService.AddOrUpdateKitchens(terminalEntity.Id, kitchensResponse.Data.Records);    // Add or update the kitchens in the repository

                return m_repositoryService.GetKitchens(terminalEntity.Id);    // Получение данных из репозитория
            }
            catch (Exception ex)
            {
                m_log.Error(ex, "Error update kitchens.");
                return null;
            }
        }

        /// <summary>
        /// Update warehouses.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<EntityData<Warehouses.Warehouse>?> UpdateWarehouses()
        {
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update warehouses is impossible.");
                    return null;
                }

                // Get warehouses from server
                int currentPage = 1, pageCount = 1;
                List<Warehouse> warehouses = new List<Warehouse>();
                // Same paging as the menu loops, but an empty page at any point aborts the update.
                // Warehouses are therefore stored only when every requested page came back with
                // records.
                for (; currentPage <= pageCount; currentPage++)
                {
                    WarehousesResponse? warehousesResponse = await m_serverConnects.GetWarehouses<WarehousesResponse>(currentPage);
                    if (warehousesResponse?.Data?.Records == null || warehousesResponse.Data.Records.Count == 0)
                    {
                        m_log.Error($"No data by warehouses from server.");
                        return null;
                    }
                    pageCount = warehousesResponse.Data.AllPageCount;
                    warehouses.AddRange(warehousesResponse.Data.Records);
                }
                // All pages are collected first and written in a single call, so a failure partway
                // through paging leaves the stored warehouses untouched.
                m_repositoryService.AddOrUpdateWarehouses(terminalEntity.Id, warehouses);    // Add or update the warehouses in the repository

                return m_repositoryService.GetWarehouses(terminalEntity.Id);    // Получение данных из репозитория
            }
            catch (Exception ex)
            {
                m_log.Error(ex, "Error update warehouses.");
                return null;
            }
        }

        /// <summary>
        /// Update stop-list.
        /// </summary>
        /// <returns>Result.</returns>
        public async Task<StopListEntity?> UpdateStopList()
        {
            // The stop list is saved in every path that gets past the two checks below, even when
            // its contents did not change.
            try
            {
                TerminalEntity? terminalEntity = m_repositoryService.GetTerminal();
                if (terminalEntity == null)
                {
                    m_log.Error("Terminal is not connected to the server, update stop-list is impossible.");
                    return null;
                }

                // Get stop-list from server
                StoppedProductsResponse? stopListResponse = await m_serverConnects.GetStopList<StoppedProductsResponse>();
                // Only a null response aborts. Unlike the other updates, an empty server list is
                // accepted and, in NotSend status, replaces the local stop list with an empty one.
                if (stopListResponse == null)
                {
                    m_log.Error($"Failed receiving stop-list.");
                    return null;
                }

                // Get stop-list from repository
                StopListEntity? stopListRepository = m_repositoryService.GetStopList(terminalEntity.Id);
                if (stopListRepository == null)
                {
                    // A terminal with no stored stop list starts from an empty one with NotSend
                    // status, so the server data is applied to it.
                    stopListRepository = new StopListEntity() { LastUpdate = DateTime.Now, Status = SendingStatus.NotSend, Entities = new List<PosStoppedProduct>() };
                }

                // Add stopped products to repository
                // The server list replaces the local one only while the local status is NotSend.
                // In any other status the local list is saved back unchanged, and the server data
                // is ignored.
                if (stopListRepository.Status == SendingStatus.NotSend)
                {
                    // If the response carries no Records, the local list is kept as it is even in
                    // NotSend status.
                    if (stopListResponse?.Data?.Records != null)
                        stopListRepository = new StopListEntity() { LastUpdate = DateTime.Now, Status = SendingStatus.NotSend, Entities = stopListResponse
                            .Data.Records.Select((StopList.StoppedProduct s) => new PosStoppedProduct() { ProductId = s.ProductId, StoppedAt = s.StoppedAtUtc }).ToList()};
                }

                // Save stop-list to repository
                m_repositoryService.AddOrUpdateStoppedProducts(terminalEntity.Id, stopListRepository);
                // The stop list is returned as read back after saving. When the server list was
                // applied, each entry carries only ProductId and StoppedAt (taken from
                // StoppedAtUtc), and LastUpdate holds the local time of this call.
                return m_repositoryService.GetStopList(terminalEntity.Id);
            }
            catch (Exception ex)
            {
                m_log.Error(ex, "Error update stop-list.");
                return null;
            }
        }
        #endregion
        #endregion
    }
}
