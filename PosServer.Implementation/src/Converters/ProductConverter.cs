using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Dictionaries.Menu;
using PosServer.Data.DTO.Dictionaries.Menu.Images;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Menu.PosStopList;
using PosServer.Data.DTO.Dictionaries.Menu.Prices;
using PosServer.Data.DTO.Dictionaries.Menu.Products;
using PosServer.Data.DTO.Dictionaries.Orders;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Enums.PosEnums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosServer.Implementation.Converters
{
    internal static class ProductConverter
    {
        /// <summary>
        /// One menu product per list item that carries an internal product known to the server's
        /// product list; folders (no internal product) and unknown products are left out.
        /// </summary>
        internal static List<Product> GetProducts(List<ProductListItem> items, List<ProductItem> productItems,
            List<ProductImage> productsImages, List<ProductPrice> productsPrices, List<PosStoppedProduct> stoppedProducts) =>
            (items ?? []).Where(i => i.InternalProduct != null)
                .Select(i => (item: i, productItem: productItems?.FirstOrDefault(p => p.Id == i.InternalProduct.Id)))
                .Where(x => x.productItem != null)
                .Select(x => new Product
                {
                    Id = x.productItem.Id,
                    ParentId = x.item.ParentId,
                    Name = x.productItem.Name,
                    Article = x.productItem.Ident,
                    Type = x.productItem.Type,
                    MeasureUnitName = x.productItem.MeasureName,
                    // The price that stays valid longest wins.
                    Price = productsPrices?.Where(p => Guid.TryParse(p.ProductId, out var productId) && productId == x.productItem.Id)
                        .OrderByDescending(p => p.EndDate).Select(p => p.Price).FirstOrDefault() ?? 0,
                    Image = productsImages?.FirstOrDefault(i => i.ProductId == x.productItem.Id)?.ImageBase64,
                    AmountForCooking = x.item.InternalProduct.Amount,
                    IsStopped = stoppedProducts?.Any(s => s.ProductId == x.productItem.Id) ?? false,
                    IsNeedPrint = x.item.InternalProduct.Printable,
                    IsNeedSend = x.item.InternalProduct.Exportable
                }).ToList();

        /// <summary>
        /// Every menu product becomes a document line with no amount yet (an inventory to count).
        /// </summary>
        internal static List<PosDocumentProduct> GetPosDocumentProducts(List<Product> products, CookingStatus cookingStatus) =>
            (products ?? []).Select(p => GetPosDocumentProduct(p, 0, cookingStatus)).ToList();

        /// <summary>
        /// The menu's products that have an amount for cooking, each with that amount.
        /// </summary>
        internal static List<PosDocumentProduct> GetPosDocumentProducts(Menu menu, CookingStatus cookingStatus) =>
            (menu?.Products ?? []).Where(p => p.AmountForCooking > 0)
                .Select(p => GetPosDocumentProduct(p, p.AmountForCooking.Value, cookingStatus)).ToList();

        /// <summary>
        /// One line per order item found among the products of the given menus; an item that matches
        /// no product gives no line.
        /// </summary>
        internal static List<PosDocumentProduct> GetPosDocumentProducts(List<PosOrderItem> orderItems, List<Menu> menus) =>
            (orderItems ?? []).Select(i => (orderItem: i, product: FindProduct(menus, i.Id)))
                .Where(x => x.product != null)
                .Select(x => GetPosDocumentProduct(x.product, (decimal)x.orderItem.Amount, CookingStatus.Unknow)).ToList();

        /// <summary>
        /// Order items as terminals see them; a missing name is taken from the menus' product.
        /// </summary>
        internal static List<PosOrderItem> GetPosOrderItems(List<OrderItem> orderItems, List<Menu> menus) =>
            (orderItems ?? []).Select(i => new PosOrderItem
            {
                Id = i.Id,
                Name = i.Name ?? FindProduct(menus, i.Id)?.Name,
                Amount = i.Amount,
                Price = i.Price
            }).ToList();

        private static Product FindProduct(List<Menu> menus, Guid productId) =>
            menus?.SelectMany(m => m.Products ?? []).FirstOrDefault(p => p.Id == productId);

        private static PosDocumentProduct GetPosDocumentProduct(Product product, decimal amount, CookingStatus cookingStatus) => new()
        {
            Id = product.Id,
            ParentId = product.ParentId,
            Name = product.Name,
            Type = product.Type,
            Amount = amount,
            CookingStatus = cookingStatus,
            IsWeight = product.IsWeight,
            IsNeedSend = product.IsNeedSend,
            IsNeedPrint = product.IsNeedPrint
        };
    }
}
