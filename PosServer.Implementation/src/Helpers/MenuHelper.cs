using Get.Component.JsonRpc.Exceptions;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Repository;
using PosServer.Data.Interfaces.Helpers;
using PosServer.Data.Interfaces.Services;
using PosServer.Localization;
using System;
using System.Linq;

namespace PosServer.Implementation.Helpers
{
    /// <inheritdoc/>
    public class MenuHelper : IMenuHelper
    {
        private IRepositoryService _repositoryService;
        public MenuHelper(IRepositoryService repositoryService)
        {
            _repositoryService = repositoryService;
        }
        /// <inheritdoc/>
        public Product GetProductById(Guid id)
        {
            var terminal = _repositoryService.GetTerminal();
            var menu = _repositoryService.GetAllMenu(terminal.Id);
            // Error 7407 is raised when there is no menu, when it is empty, or when no list is
            // both enabled and holding products.
            if (menu?.Entities == null || menu.Entities.Count == 0 || menu.Entities.All(pl => !pl.IsEnabled || pl.Products.Count == 0))
            {
                throw new JsonRpcException((int)RpcErrorCode.ProductsListEmptyOrNull, UIResources.ProductsListsNotAvailable);
            }
            Product product = null;
            foreach (var pl in menu.Entities.Where(pl => pl.IsEnabled))
            {
                // Enabled lists are searched in order and the first match wins, so if an id
                // repeats, the earliest list decides.
                product = pl.Products.FirstOrDefault(i => i.Id.Equals(id));
                if (product != null) break;
            }
            // Null when no list holds the id; the caller decides how to report that.
            return product;
        }
    }
}
