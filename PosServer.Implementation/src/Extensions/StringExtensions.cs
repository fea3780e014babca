/*
 * Fills the placeholder tokens of a ZPL command template with values from a document line, a menu
 * product and kitchen info, plus fixed text and the current local time.
 */
using System;
using PosDocuments = PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosMenu = PosServer.Data.DTO.Dictionaries.Menu.PosMenu;
using PosServer.Data.DTO.Enums;
using PosServer.Data.DTO.WS;

namespace PosServer.Implementation.Extensions;

internal static class StringExtensions
{
    internal static string ReplaceInterpolationInZplCommand(this string zplCommand,
        PosDocuments.PosDocumentProduct documentProduct, PosMenu.Product product, KitchenInfo kitchenInfo)
    {
        // Each Replace runs over the whole string in turn, so a token that appears several times
        // is filled everywhere. A null value, such as a missing description, removes its token.
        // Price and {date} use the current culture. {dateTime} gives day.month.two-digit-year
        // hours:minutes, for example 05.03.24 14:07.
        return zplCommand
            .Replace("{productName}", documentProduct.Name)
            .Replace("{price}", product.Price.ToString())
            .Replace("{amount}", documentProduct.Amount.ToString())
            .Replace("{description}", product.Description)
            .Replace("{barcode}", product.Barcode)
            .Replace("{experation}", "24 часа")
            .Replace("{date}", DateTime.Now.ToShortDateString())
            .Replace("{dateTime}", DateTime.Now.ToString("dd.MM.yy HH:mm"))
            .Replace("{sapId}", kitchenInfo.HosterSapId)
            .Replace("{formattedAddress}", kitchenInfo.Address);
    }
}
