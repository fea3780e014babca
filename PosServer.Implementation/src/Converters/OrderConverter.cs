using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Dictionaries.Orders;
using PosServer.Data.DTO.Dictionaries.Orders.PosOrders;
using PosServer.Data.DTO.Enums.PosEnums;
using System.Collections.Generic;

namespace PosServer.Implementation.Converters
{
    internal class OrderConverter
    {
        /// <summary>
        /// A null order gives null. Otherwise the status comes from the caller rather than the
        /// order, and items are resolved against the supplied menus.
        /// </summary>
        internal static PosOrder? GetPosOrder(Order order, List<Menu> menus, OrderStatus orderStatus) => order == null
            ? null
            : new PosOrder
            {
                Id = order.Id,
                OrderStatus = orderStatus,
                ExternalId = order.ExternalId,
                CreatedAt = order.CreatedAt,
                CollectBefore = order.CollectBefore,
                Items =  ProductConverter.GetPosOrderItems(order.Items, menus)
            };
    }
}
