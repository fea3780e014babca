using PosServer.Data.DTO.Dictionaries.Menu.PosMenu;

namespace PosServer.Data.Interfaces.Helpers;

/// <summary>
/// Looks up products in the stored menus.
/// </summary>
public interface IMenuHelper
{
    Product GetProductById(Guid id);
}
