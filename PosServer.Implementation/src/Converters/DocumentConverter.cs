/*
 * Converts documents between the POS form (PosDocument with a PosDocumentPurpose) and the server
 * form (Document with a DocumentPurpose). The GetDocument overloads build a server Document,
 * either by mapping a POS purpose back or by taking the purpose from a DocumentType.
 * GetPosDocument creates a new local document. It derives a POS purpose from the server purpose
 * and the creation type, then derives a print status from that POS purpose. All members are static
 * and share no state.
 */
using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Dictionaries.Documents.PosDocuments;
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Enums.ServerEnums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PosServer.Implementation.Converters
{
    internal class DocumentConverter
    {
        /// <summary>
        /// Convert to document new or resend.
        /// </summary>
        /// <param name="documentPurpose"></param>
        /// <param name="createType"></param>
        /// <returns></returns>
        private static PosDocumentPurpose GetPosDocumentPurpose(DocumentPurpose documentPurpose, DocumentCreationType createType) =>
             documentPurpose switch
             {
                 DocumentPurpose.ShipmentFromStorage => createType switch
                 {
                     DocumentCreationType.ControlInventory => PosDocumentPurpose.ControlInventory,
                     DocumentCreationType.DailyQuest => PosDocumentPurpose.DailyInventory,
                     DocumentCreationType.WeeklyQuest => PosDocumentPurpose.MonthlyInventory,
                     DocumentCreationType.FromUI => PosDocumentPurpose.Inventory,
                     _ => PosDocumentPurpose.Unknown,
                 },
                 DocumentPurpose.Selling => createType switch
                 {
                     DocumentCreationType.ActOfCooking => PosDocumentPurpose.QuestActOfCooking,
                     _ => PosDocumentPurpose.Selling,
                 },
                 DocumentPurpose.ActOfDebiting => PosDocumentPurpose.ActOfDebiting,
                 DocumentPurpose.ShipmentToProduction => PosDocumentPurpose.ProductionMovement,
                 _ => PosDocumentPurpose.Unknown
             };

        /// <summary>
        /// Gets the printed state of the document.
        /// </summary>
        /// <param name="posDocumentType"></param>
        /// <returns></returns>
        private static PrintStatus GetPrintStatus(PosDocumentPurpose posDocumentType) =>
            posDocumentType switch
            {
                PosDocumentPurpose.Selling => PrintStatus.IsNeeded,
                PosDocumentPurpose.QuestActOfCooking => PrintStatus.IsNeeded,
                PosDocumentPurpose.ProductionMovement => PrintStatus.IsNeeded,
                _ => PrintStatus.NotNeeded
            };

        /// <summary>
        /// Converts a pos document purpose to a document purpose.
        /// </summary>
        private static DocumentPurpose GetDocumentPurpose(PosDocumentPurpose posDocumentType) =>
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
                _ => throw new ArgumentException("Unknow pos document type.")
            };

        /// <summary>
        /// Generates document number
        /// </summary>
        /// <returns>The document number</returns>
        private static string GenerateDocumentNumber()
        {
            // Local time as two digits each of day, month, two-digit year, hour, minute and
            // second, with the dashes removed, gives a 12-digit string. Two documents created
            // within the same second get the same number.
            return DateTime.Now.ToString("dd-MM-yy-HH-mm-ss").Replace("-", string.Empty);
        }

        internal static Document GetDocument(PosDocument posDocument)
        {
            // Throws ArgumentException for Unknown or any other unmapped purpose. For example, a
            // PosDocument built from ShipmentFromStorage with a creation type other than the four
            // inventory kinds carries Unknown and fails here.
            var documentPurpose = GetDocumentPurpose(posDocument.PosDocumentPurpose);
            // Only products flagged IsNeedSend go into the Document. If none are flagged, the list
            // is empty.
            List<DocumentProduct> products = posDocument.Products.Where(p => p.IsNeedSend).ToList<DocumentProduct>();

            // Number, ExternalId, OrderNumber, Comment, dates and statuses stay on the POS
            // document and are not carried over.
            return new Document
            {
                Products = products,
                OrderId = posDocument.OrderId,
                TargetKitchenId = posDocument.TargetKitchenId,
                WarehouseId = posDocument.WarehouseId,
                DocumentPurpose = documentPurpose,
                DocumentTypeId = posDocument.DocumentTypeId
            };
        }

        /// <summary>
        /// Filters by IsNeedSend like the PosDocument overload. The purpose comes straight from the
        /// DocumentType, so no mapping exception can occur here.
        /// </summary>
        internal static Document GetDocument(DocumentType documentType, List<PosDocumentProduct> products, int? targetKitchenId, int? warehouseId, Guid? orderId)
        {
            return new Document
            {
                DocumentPurpose = documentType.DocumentPurpose,
                DocumentTypeId = documentType.Id,
                Products = products.Where(p => p.IsNeedSend).ToList<DocumentProduct>(),
                TargetKitchenId = targetKitchenId,
                WarehouseId = warehouseId,
                OrderId = orderId
            };
        }

        /// <summary>
        /// Keeps every product, with no IsNeedSend filter. ToList gives the document its own list,
        /// so later changes to the caller's list do not affect it.
        /// </summary>
        internal static Document GetDocument(DocumentType documentType, List<DocumentProduct> documentProducts, int? targetKitchenId, int? warehouseId, Guid? orderId)
        {
            return new Document
            {
                DocumentTypeId = documentType.Id,
                DocumentPurpose = documentType.DocumentPurpose,
                Products = documentProducts.ToList(),
                TargetKitchenId = targetKitchenId,
                WarehouseId = warehouseId,
                OrderId = orderId
            };
        }

        internal static PosDocument GetPosDocument(DocumentType documentType, List<PosDocumentProduct> products, DocumentCreationType documentCreationType,
            SendingStatus sendingStatus, int? targetKitchenId = null, int? warehouseId = null, Guid? orderId = null, int? orderNumber = null, Guid? externalId = null, string comment = null)
        {
            var documentNumber = GenerateDocumentNumber();
            // Selling with ActOfCooking gives QuestActOfCooking, and Selling with any other
            // creation type gives Selling. ShipmentFromStorage with DailyQuest gives
            // DailyInventory. An unlisted storage creation type, or a purpose outside the four
            // handled, gives Unknown.
            var posDocumentPurpose = GetPosDocumentPurpose(documentType.DocumentPurpose, documentCreationType);
            // Only Selling, QuestActOfCooking and ProductionMovement start as IsNeeded, so every
            // inventory purpose starts as NotNeeded.
            var printStatus = GetPrintStatus(posDocumentPurpose);

            // Products are kept unfiltered here. Each call gets a fresh Id, an empty
            // NotPrintedProducts and a null CompletedDate, and a null comment is stored as an
            // empty string.
            return new PosDocument
            {
                Id = Guid.NewGuid(),
                Number = documentNumber,
                ExternalId = externalId,
                TargetKitchenId = targetKitchenId,
                WarehouseId = warehouseId,
                OrderId = orderId,
                OrderNumber = orderNumber,
                DocumentTypeId = documentType.Id,
                PosDocumentPurpose = posDocumentPurpose,
                Products = products.ToList(),
                CreateDate = DateTime.Now,
                SendingStatus = sendingStatus,
                PrintStatus = printStatus,
                CompletedDate = null,
                NotPrintedProducts = [],
                Comment = comment ?? string.Empty
            };
        }
    }
}
