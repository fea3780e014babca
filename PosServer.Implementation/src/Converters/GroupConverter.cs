/*
 * Builds the menu's group list from product list items.
 */
using PosServer.Data.DTO.Dictionaries.Menu;
using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using System.Collections.Generic;

namespace PosServer.Implementation.Converters
{
    internal class GroupConverter
    {
        internal static List<Group> ConvertToGroups(List<ProductListItem> items)
        {
            List<Group> groups = [];
            foreach (ProductListItem listItem in items)
            {
                // An item with no InternalProduct is treated as a group, and items that have one
                // are skipped. Input order is preserved, and an empty input yields an empty list.
                if (listItem.InternalProduct == null)
                {
                    Group group = new()
                    {
                        Id = listItem.Id,
                        ParentId = listItem.ParentId,
                        Name = listItem.Name,
                        Image = string.Empty,
                        Description = string.Empty
                    };

                    groups.Add(group);
                }
            }

            return groups;
        }
    }
}
