using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Enums.ServerEnums;

namespace PosServer.Implementation.Converters
{
    internal class DocumentTypeConverter
    {
        /// <summary>
        /// Same mapping as in DocumentConverter, but an unmatched purpose returns Unknown instead
        /// of throwing.
        /// </summary>
        internal static DocumentPurpose GetDocumentPurpose(PosDocumentPurpose posDocumentType) =>
            posDocumentType switch
            {
                PosDocumentPurpose.ProductWriteoffByOrder => DocumentPurpose.ProductWriteoff,
                PosDocumentPurpose.ProductWriteoffTask => DocumentPurpose.ProductWriteoff,
                PosDocumentPurpose.ProductWriteoffByCheque => DocumentPurpose.ProductWriteoff,
                PosDocumentPurpose.ProductWriteoffDuplicate => DocumentPurpose.ProductWriteoff,
                PosDocumentPurpose.SalesDocument => DocumentPurpose.Sales,
                PosDocumentPurpose.SalesDocumentByOrder => DocumentPurpose.Sales,
                PosDocumentPurpose.DefaultGroupAction => DocumentPurpose.DefaultGroupAction,
                PosDocumentPurpose.DefectiveProduct => DocumentPurpose.DefectiveProduct,
                _ => DocumentPurpose.Unknown
            };
    }
}
