/*
 * Assembles one Menu from a product list plus its item, image, price and stop-list data.
 */
using PosServer.Data.DTO.Dictionaries.Menu;
using PosServer.Data.DTO.Dictionaries.Menu.Images;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Menu.PosStopList;
using PosServer.Data.DTO.Dictionaries.Menu.Prices;
using PosServer.Data.DTO.Dictionaries.Menu.Products;
using System;
using System.Collections.Generic;

namespace PosServer.Implementation.Converters
{
    internal class MenuConverter
    {
        internal static Menu ConvertToMenu(ProductsList productsList, List<ProductItem> productItems,
            List<ProductImage> productsImages, List<ProductPrice> productsPrices, List<PosStoppedProduct> stoppedProducts)
        {
            // A new Id is generated on every call, so converting the same list twice yields
            // different Ids. The source list's own Id is kept as ExternalId.
            Guid menuId = Guid.NewGuid();

            // Products and Groups both come from productsList.Items. Products are resolved by
            // ProductConverter against the other lists, while groups are the items without an
            // InternalProduct.
            Menu menu = new()
            {
                Id = menuId,
                ExternalId = productsList.Id,
                Name = productsList.Name,
                IsDefault = productsList.IsDefault,
                IsEnabled = productsList.IsEnabled, 
                Products = ProductConverter.GetProducts(productsList.Items, productItems, productsImages, productsPrices, stoppedProducts),
                Groups = GroupConverter.ConvertToGroups(productsList.Items),
            };

            return menu;
        }
    }
}
