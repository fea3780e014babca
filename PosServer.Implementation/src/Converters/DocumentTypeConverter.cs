/*
 * Maps a POS document purpose to its server purpose.
 */
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Enums.ServerEnums;

namespace PosServer.Implementation.Converters
{
    internal class DocumentTypeConverter
    {
        /// <summary>
        /// Four inventory kinds collapse to ShipmentFromStorage, and QuestActOfCooking maps to
        /// Selling. Unlike DocumentConverter's private copy, an unmapped value returns Unknown
        /// instead of throwing.
        /// </summary>
        internal static DocumentPurpose GetDocumentPurpose(PosDocumentPurpose posDocumentType) =>
            posDocumentType switch
            {
                PosDocumentPurpose.Inventory => DocumentPurpose.ShipmentFromStorage,
                PosDocumentPurpose.ControlInventory => DocumentPurpose.ShipmentFromStorage,
                PosDocumentPurpose.DailyInventory => DocumentPurpose.ShipmentFromStorage,
                PosDocumentPurpose.MonthlyInventory => DocumentPurpose.ShipmentFromStorage,
                PosDocumentPurpose.Selling => DocumentPurpose.Selling,
                PosDocumentPurpose.QuestActOfCooking => DocumentPurpose.Selling,
                PosDocumentPurpose.ActOfDebiting => DocumentPurpose.ActOfDebiting,
                PosDocumentPurpose.ProductionMovement => DocumentPurpose.ShipmentToProduction,
                _ => DocumentPurpose.Unknown
            };
    }
}
