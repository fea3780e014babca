namespace PosServer.Data.DTO.Enums.PosEnums;


/// <summary>
/// No string converter, so codes go over the wire as numbers. The first digits name the domain and
/// the last three follow HTTP-like meanings, e.g. 2404 is KitchenNotFound.
/// </summary>
public enum RpcErrorCode
{
    // --- Общие ошибки (HTTP-подобные коды)
    BadRequest = 400,
    Unauthorized = 401,
    Forbidden = 403,
    NotFound = 404,
    InternalError = 500,
    ServerUnavailable = 503,


    // --- Ошибки, связанные с терминалом
    TerminalAlreadyConnected = 1204,
    TerminalNotFound = 1404,
    TerminalGuidEmpty = 1405,
    TerminalIsNull = 1406,
    TerminalAlreadyRegistred = 1423,
    TerminalNotRegistred = 1424,


    // --- Ошибки, связанные с кухнями
    KitchenNotFound = 2404,
    KitchenGuidEmpty = 2405,
    KitchenIsNull = 2406,
    KitchensListEmptyOrNull = 2407,


    // --- Ошибки, связанные с сотрудниками
    UserNotFound = 3404,
    UserGuidEmpty = 3405,
    UsersListEmptyOrNull = 3406,
    PersonalSessionNotFound = 3504,
    ErrorOpenPersonalSession = 3601,
    ErrorClosedPersonalSession = 3602,
    PersonalSessionAlreadyExist = 3603,


    // --- Ошибки, связанные с документами
    DocumentErrorSending = 4401,
    DocumentAlreadySended = 4402,
    DocumentsNotFound = 4404,
    DocumentGuidEmpty = 4405,
    DocumentIsNull = 4406,
    DocumentsListNullOrEmpty = 4504,
    ControlInventoryNotFound = 4604,
    ControlInventoryAlreadyCreated = 4605,
    ControlInventoryIsOutOfDate = 4606,
    UnprintedProductsNotFound = 4704,
    IncorrectDocumentType = 4803,
    EditingProhibited = 4900,


    // --- Ошибки, связанные с заказами
    OrderNotFound = 5404,
    OrderGuidEmpty = 5405,
    OrderIsNull = 5406,
    OrderListIsEmptyOrNull = 5407,
    IncorrectOrderStatus = 5503,


    // --- Ошибки, связанные с этикетками
    LabelsNotFound = 6404,
    LabelsListEmptyOrNull = 6407,
    PrintTemplateNotSpecified = 6503,
    PrintTemplateNotFound = 6504,


    // --- Ошибки, связанные с меню
    ProductsListNotFound = 7404,
    ProductsListAccessDenied = 7405,
    ProductsListEmptyOrNull = 7407,
    ProductNotFoundOrNull = 7504,
    ProductsNotFoundOrNull = 7604,
    AvailableProductsListsNotFound = 7704,
    ProductsListsNotFound = 7804,


    // --- Ошибки, связанные со стоп-листом
    ErrorUpdateStopList = 8401,
    StopListIsNull = 8402,


    // --- Ошибки, связанные с типами документов
    DocumentTypesListIsNullOrEmpty = 9404,
    DocumentTypeNotFoundOrNull = 9504,


    // --- Ошибки, связанные с сущностями
    DataNotFoundOrNull = 10404,
    ProhibitedOperation = 11403,
    InvalidFormatArgument = 12400,


    // --- Ошибки, связанные с уведомлениями
    NotificationNotFoundOrNull = 13404,
    NotificationAlreadyConfirmed = 13405,


    // --- Ошибки, связанные со складами
    WarehouseNotFound = 14404,
    WarehousesListEmptyOrNull = 14405,
}
