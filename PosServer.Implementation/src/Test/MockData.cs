/*
 * Supplies fixed server data for a point-of-sale backend: kitchens, employees, warehouses,
 * accounts, document types, products with prices and images, a folder tree of product list items,
 * order items, orders and printable labels. Most values sit in private static readonly fields.
 * Internal response properties wrap them in a new response object on every read, but the records
 * inside are the same shared instances, so a change made to a record through one response shows up
 * in every later one. Static field initialisers run in the order they are written, so a field may
 * only read fields above it; folders whose children are declared lower down are properties for
 * that reason. Guid.NewGuid and DateTime.Now in fields are evaluated once at type initialisation,
 * while the two response properties that call Guid.NewGuid do so on every read.
 */
using PosServer.Data.DTO.Dictionaries.Accounts;
using PosServer.Data.DTO.Dictionaries.Documents;
using PosServer.Data.DTO.Dictionaries.Employees;
using PosServer.Data.DTO.Dictionaries.Kitchens;
using PosServer.Data.DTO.Dictionaries.Labels;
using PosServer.Data.DTO.Dictionaries.Menu;
using PosServer.Data.DTO.Dictionaries.Menu.Images;
using PosServer.Data.DTO.Dictionaries.Menu.Prices;
using PosServer.Data.DTO.Dictionaries.Menu.Products;
using PosServer.Data.DTO.Dictionaries.Orders;
using PosServer.Data.DTO.Dictionaries.Warehouses;
using PosServer.Data.DTO.Enums.ServerEnums;
using PosServer.Data.DTO.Responses;
using PosServer.Data.DTO.Responses.DTOs;
using PosServer.Data.DTO.SignalR;
using System.Text.Json;

namespace PosServer.Implementation.Test
{
  internal static partial class MockData
  {
    /// <summary>
    /// Process-wide store keyed by an int id, empty when the type initialises. The field is not
    /// readonly, so code can replace the whole dictionary as well as add to it. Dictionary does not
    /// synchronise access, so writers on several threads must coordinate around it themselves.
    /// </summary>
    internal static Dictionary<int, ServerSystemEvent> SystemEvents = new();
    /// <summary>
    /// Follows the same rules as SystemEvents: it starts empty, the field can be reassigned, and
    /// writes from more than one thread need outside coordination because Dictionary does not lock.
    /// </summary>
    internal static Dictionary<int, Notification> Notifications = new();

    /// <summary>
    /// Id 1 and the name match _kitchen1, so a lookup by id and the full list describe
    /// kitchen 1 the same way. Change both together.
    /// </summary>
    private static readonly KitchenInfo _kitchenInfo1 = new()
    {
      Id = 1,
      IsRemoteCommandsEnabled = true,
      Name = "Кухняяя",
    };
    /// <summary>
    /// Kitchen objects are shared by every KitchensResponse, and Ids 1 to 5 follow the field
    /// numbers. Product and order records name kitchens through a free-text KitchenName or a
    /// numeric Kitchen field, not through these objects, so renaming a kitchen here does not rename
    /// it there.
    /// </summary>
    private static readonly Kitchen _kitchen1 = new() { Id = 1, Name = "Кухняяя"};
    /// <summary>
    /// Its Name is the KitchenName used on _orderItem3, while the other five order items use
    /// _kitchen1's Name.
    /// </summary>
    private static readonly Kitchen _kitchen2 = new() { Id = 2, Name = "Кухня"};
    /// <summary>
    /// Kitchens 3 to 5 differ only in Id and the digit in the name; no product or order item in
    /// this class uses their names as KitchenName.
    /// </summary>
    private static readonly Kitchen _kitchen3 = new() { Id = 3, Name = "Кухня 3"};
    private static readonly Kitchen _kitchen4 = new() { Id = 4, Name = "Кухня 4"};
    private static readonly Kitchen _kitchen5 = new() { Id = 5, Name = "Кухня 5"};
    
    /// <summary>
    /// Takes no id, so every read reports _kitchenInfo1 whatever kitchen the caller asked about;
    /// only the response wrapper is new on each read.
    /// </summary>
    internal static KitchenByIdResponse KitchenByIdResponse => new()
    {
      Data = _kitchenInfo1
    };

    /// <summary>
    /// Each read builds a new response and a new list, but the five Kitchen objects inside are the
    /// same instances every time, listed in Id order 1 to 5.
    /// </summary>
    internal static KitchensResponse KitchensResponse => new()
    {
      Data = new() { Records = [_kitchen1, _kitchen2, _kitchen3, _kitchen4, _kitchen5] }
    };

    /// <summary>
    /// Guid.Parse runs once during type initialisation; a malformed literal here would make the
    /// first use of any MockData member throw TypeInitializationException. The four employee Ids
    /// differ only in the last two digits of their first group, 53 to 56.
    /// </summary>
    private static readonly Employee _employee1 = new() { Name = "ФИО сотрудника 1", Id = Guid.Parse("ad005353-9160-11e4-8284-10bf48cdc0e9")};
    private static readonly Employee _employee2 = new() { Name = "ФИО сотрудника 2", Id = Guid.Parse("ad005354-9160-11e4-8284-10bf48cdc0e9")};
    private static readonly Employee _employee3 = new() { Name = "ФИО сотрудника 3", Id = Guid.Parse("ad005355-9160-11e4-8284-10bf48cdc0e9")};
    private static readonly Employee _employee4 = new() { Name = "ФИО сотрудника 4", Id = Guid.Parse("ad005356-9160-11e4-8284-10bf48cdc0e9")};

    /// <summary>
    /// Built fresh on each read around the same four static Employee objects. Ids are parsed from
    /// strings into Guid, so consumers compare them as Guid.
    /// </summary>
    internal static EmployeesResponse EmployeesResponse => new()
    {
      Data = new() { Records = [_employee1, _employee2, _employee3, _employee4] }
    };

    /// <summary>
    /// Guid.NewGuid runs on each read, so two reads return different Ids and a caller cannot match
    /// one response to an earlier one by Id. Only the Message text stays the same between reads.
    /// </summary>
    internal static UpdatePersonalShiftResponse UpdatePersonalShiftResponse => new()
    {
      Data = new() { Id = Guid.NewGuid(), Message = "Successfully updated." }
    };

    /// <summary>
    /// The only warehouse with IsPrimary set to true. Document types 1, 4, 6, 7 and 8 all point at
    /// this same instance, on the write-off side for types 1 and 6 and on the receipt side for 4, 7
    /// and 8.
    /// </summary>
    private static readonly Warehouse _warehouse1 = new() { Id = 1, Name = "Серверная основная", IsPrimary = true };
    /// <summary>
    /// Used on the write-off side by document types 4, 7 and 8 and on the receipt side by type 5,
    /// always as the same shared instance.
    /// </summary>
    private static readonly Warehouse _warehouse2 = new() { Id = 2, Name = "Пекарня", IsPrimary = false };
    /// <summary>
    /// Its Id is 8, not 3, so code that finds warehouses must go by Id rather than by field number
    /// or list position. No document type here refers to it.
    /// </summary>
    private static readonly Warehouse _warehouse3 = new() { Id = 8, Name = "Greenfield Pantry Ltd", IsPrimary = false };

    /// <summary>
    /// Accounts are identified by the Ident string rather than a number. _surplusAccount1 and
    /// _shortageAccount1 are shared by _documentType2 and _documentType3, so a change to either
    /// account shows up in both document types.
    /// </summary>
    private static readonly Account _surplusAccount1 = new() { Ident = "1.1", Name = "Излишки при инвентаризации" };
    private static readonly Account _shortageAccount1 = new() { Ident = "1.2", Name = "Недостача при инвентаризации" };
    /// <summary>
    /// _debitAccount1 and _revenueAccount1 are referenced only by _documentType5, as its
    /// DebitAccount and RevenueAccount.
    /// </summary>
    private static readonly Account _debitAccount1 = new() { Ident = "1.3", Name = "Списание запасов" };
    private static readonly Account _revenueAccount1 = new() { Ident = "1.4", Name = "Выручка" };

    /// <summary>
    /// WriteOffWarehouse is set without a ReceiptWarehouse, so consumers must handle a document type
    /// that has only one direction.
    /// </summary>
    private static readonly DocumentType _documentType1 = new() {
      Id = 1,
      Name = "Счет-фактура",
      CategoryName = "Директ",
      Code = "B2B-3588",
      DocumentTypeId = DocumentTypeId.SendInvoice,
      CategoryId = 2,
      ViewEnabled = true,
      EditEnabled = true,
      AlertBeforeDeletion = true,
      CounterpartyDifferenceIsNotified = true,
      WarehouseDirectionIsChanged = true,
      PrintingTemplateDocument = "printingTemplateDocioemnt",
      Shortcut = 110,
      WriteOffWarehouse = _warehouse1,
    };
    /// <summary>
    /// Carries surplus and shortage accounts but no warehouse on either side and no printing
    /// template, so consumers must accept a document type with both warehouse sides unset.
    /// </summary>
    private static readonly DocumentType _documentType2 = new() {
      Id = 2,
      Name = "Ввод остатков",
      CategoryName = "Внутренние",
      DocumentTypeId = DocumentTypeId.InventoryBeginning,
      Code = "INVENTORY_BEGINNING",
      CategoryId = 10,
      ViewEnabled = true,
      EditEnabled = true,
      CounterpartyDifferenceIsNotified = true,
      WarehouseDirectionIsChanged = true,
      Shortcut = 101,
      SurplusAccount = _surplusAccount1,
      ShortageAccount = _shortageAccount1,
    };
    /// <summary>
    /// Holds the same account instances as _documentType2. The two types share CategoryId 10 and
    /// the same flags and differ in Id, Name, Code, DocumentTypeId and Shortcut, 101 against 111.
    /// </summary>
    private static readonly DocumentType _documentType3 = new() {
      Id = 3,
      Name = "Инвентаризация",
      CategoryName = "Внутренние",
      Code = "INVENTORY",
      DocumentTypeId = DocumentTypeId.Inventory,
      CategoryId = 10,
      ViewEnabled = true,
      EditEnabled = true,
      CounterpartyDifferenceIsNotified = true,
      WarehouseDirectionIsChanged = true,
      Shortcut = 111,
      SurplusAccount = _surplusAccount1,
      ShortageAccount = _shortageAccount1,
    };
    /// <summary>
    /// EditEnabled, AlertBeforeDeletion and Shortcut are left at their defaults, while most other
    /// types set them. Both warehouse sides are set: write-off is _warehouse2 and receipt is
    /// _warehouse1, the same pair used by types 7 and 8. It also sets both printing templates, as
    /// only _documentType7 does besides it.
    /// </summary>
    private static readonly DocumentType _documentType4 = new() {
      Id = 4,
      Name = "Заказ поставщикам",
      CategoryName = "Директ",
      Code = "CO_SUPPLIER",
      DocumentTypeId = DocumentTypeId.CoSupplier,
      CategoryId = 3,
      ViewEnabled = true,
      PrintingTemplateDocument = "printingTemplateDocioemnt",
      PrintingTemplateArticle = "printingTemplateArticle",
      WriteOffWarehouse = _warehouse2,
      ReceiptWarehouse = _warehouse1
    };
    /// <summary>
    /// The only type with SignatureRequired and an ExciseReturnCode, and the only one with revenue
    /// and debit accounts. It sets a receipt warehouse without a write-off warehouse, the opposite
    /// of _documentType1 and _documentType6.
    /// </summary>
    private static readonly DocumentType _documentType5 = new() {
      Id = 5,
      Name = "Возврат от покупателя",
      CategoryName = "Продажи",
      Code = "T1906-1325",
      DocumentTypeId = DocumentTypeId.Customer,
      CategoryId = 7,
      ViewEnabled = true,
      EditEnabled = true,
      AlertBeforeDeletion = true,
      SignatureRequired = true,
      ExciseReturnCode = 3,
      CounterpartyDifferenceIsNotified = true,
      WarehouseDirectionIsChanged = true,
      Shortcut = 104,
      ReceiptWarehouse = _warehouse2,
      RevenueAccount = _revenueAccount1,
      DebitAccount = _debitAccount1
    };
    /// <summary>
    /// The only type with PrintSeveralCopies set. Like _documentType1 it has only a write-off
    /// warehouse, the same _warehouse1 instance, and it shares CategoryId 2 with that type.
    /// </summary>
    private static readonly DocumentType _documentType6 = new() {
      Id = 6,
      Name = "Накладная",
      CategoryName = "Директ",
      Code = "B2B-0792",
      DocumentTypeId = DocumentTypeId.SendWaybill,
      CategoryId = 2,
      ViewEnabled = true,
      EditEnabled = true,
      AlertBeforeDeletion = true,
      CounterpartyDifferenceIsNotified = true,
      PrintSeveralCopies = true,
      WarehouseDirectionIsChanged = true,
      Shortcut = 109,
      PrintingTemplateDocument = "printingTemplateDocioemnt",
      WriteOffWarehouse = _warehouse1
    };
    /// <summary>
    /// No Shortcut is set here, as with _documentType4, so code that maps shortcuts to document
    /// types must tolerate types that carry none.
    /// </summary>
    private static readonly DocumentType _documentType7 = new() {
      Id = 7,
      Name = "Заказ клиентов",
      CategoryName = "Продажи",
      Code = "CO_CUSTOMER",
      DocumentTypeId = DocumentTypeId.CoCustomer,
      CategoryId = 7,
      ViewEnabled = true,
      EditEnabled = true,
      AlertBeforeDeletion = true,
      PrintingTemplateDocument = "printingTemplateDocioemnt",
      PrintingTemplateArticle = "printingTemplateArticle",
      ReceiptWarehouse = _warehouse1,
      WriteOffWarehouse = _warehouse2,
    };
    /// <summary>
    /// Sets both warehouse sides, with no accounts and no printing templates; Shortcut is 103.
    /// </summary>
    private static readonly DocumentType _documentType8 = new() {
      Id = 8,
      Name = "Производство",
      CategoryName = "Внутренние",
      DocumentTypeId = DocumentTypeId.Production,
      Code = "PRODUCTION",
      CategoryId = 10,
      ViewEnabled = true,
      EditEnabled = true,
      AlertBeforeDeletion = true,
      CounterpartyDifferenceIsNotified = true,
      WarehouseDirectionIsChanged = true,
      Shortcut = 103,
      ReceiptWarehouse = _warehouse1,
      WriteOffWarehouse = _warehouse2
    };
    
    /// <summary>
    /// Wraps the eight document types, in Id order 1 to 8, in a new list on each read. The
    /// DocumentType objects and the warehouses and accounts they point at are shared between reads.
    /// </summary>
    internal static DocumentTypesResponse DocumentTypesResponse => new()
    {
      Data = new()
      { 
        Records = [_documentType1, _documentType2, _documentType3, _documentType4,
          _documentType5, _documentType6, _documentType7, _documentType8]
      }
    };

    /// <summary>
    /// Each read produces a new Guid, so the Id a caller receives for a created document is not
    /// kept anywhere in this class and cannot be looked up from this data later.
    /// </summary>
    internal static CreateDocumentResponse CreateDocumentResponse => new()
    {
      Data = new()
      {
        Id = Guid.NewGuid()
      }
    };

    /// <summary>
    /// Ident "9" makes this the parent that _productItem3, _productItem4 and _productItem5 name
    /// through ParentIdent, and their ParentName copies this Name, so renaming it means updating
    /// those three. The same "9" is the Article of _productListItem_product1, which is how items 1
    /// to 22 line up with list items 1 to 22.
    /// </summary>
    private static readonly ProductItem _productItem1 = new() {
      Ident = "9",
      Name = "БЛЮДО В БАНКЕ",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "181",
      PrintablePrinterLabelId = 1,
      PositionAlcoholDecMass = 3.16f,
      PositionBalancePrice = 1.12f,
      ForeignName = "Тестим добавление",
      MarkType = ProductMarkType.Alcohol,
      MinimumXPossibleStep = 20,
      GroupModifierSplitModel = new()
      {
        Price = 81,
        ServingType = ProductServingType.None,
        SplitType = ProductSplitType.Averaging
      }
    };
    /// <summary>
    /// Only kitchen, printer and label fields are set; mark, alcohol and modifier fields keep their
    /// defaults, so consumers must handle products that lack them.
    /// </summary>
    private static readonly ProductItem _productItem2 = new() {
      Ident = "10",
      Name = "Блюдо в банке",
      KitchenName = "Кухня пекарни",
      KitchenPrinterIdent = "182",
      PrintablePrinterLabelId = 2,
    };
    /// <summary>
    /// The only item with AreIngredientsRequired set. It shares the alcohol mass, balance price,
    /// step and split values of _productItem9: 4.311, 13.11, 20 and a split price of 131.
    /// </summary>
    private static readonly ProductItem _productItem3 = new() {
      Ident = "1",
      Name = "Пельмени в банке",
      KitchenName = "Основная кухня ресторана",
      KitchenPrinterIdent = "183",
      AreIngredientsRequired = true,
      ParentIdent = "9",
      ParentName = "БЛЮДО В БАНКЕ",
      PrintablePrinterLabelId = 3,
      PositionAlcoholDecMass = 4.311f,
      PositionBalancePrice = 13.11f,
      MarkType = ProductMarkType.Alcohol,
      MinimumXPossibleStep = 20,
      GroupModifierSplitModel = new()
      {
        Price = 131,
        ServingType = ProductServingType.None,
        SplitType = ProductSplitType.Averaging
      }
    };
    /// <summary>
    /// A child of Ident "9" like _productItem3, but without the alcohol, mark and modifier fields.
    /// </summary>
    private static readonly ProductItem _productItem4 = new() {
      Ident = "2",
      Name = "Суфле со сливочным кремом в банке",
      KitchenName = "Основная кухня ресторана",
      KitchenPrinterIdent = "184",
      ParentIdent = "9",
      ParentName = "БЛЮДО В БАНКЕ",
      PrintablePrinterLabelId = 4,
    };
    /// <summary>
    /// The third child of Ident "9". Its KitchenName differs from that of its two siblings, so
    /// children of one parent need not share a kitchen.
    /// </summary>
    private static readonly ProductItem _productItem5 = new() {
      Ident = "3",
      Name = "Блинчики со сгущенным молоком в банке",
      KitchenName = "Кухня пекарни",
      KitchenPrinterIdent = "185",
      ParentIdent = "9",
      ParentName = "БЛЮДО В БАНКЕ",
      PrintablePrinterLabelId = 5,
    };
    /// <summary>
    /// Label id 2 is also set on items 2, 9, 15 and 16, so a label id is not unique to one product.
    /// </summary>
    private static readonly ProductItem _productItem6 = new() {
      Ident = "11",
      Name = "Штрудель яблочный",
      KitchenName = "Кухня пекарни",
      KitchenPrinterIdent = "186",
      PrintablePrinterLabelId = 2,
    };
    /// <summary>
    /// Label id 7 appears only on this item.
    /// </summary>
    private static readonly ProductItem _productItem7 = new() {
      Ident = "12",
      Name = "Капучино Латте",
      KitchenName = "Кухня пекарни",
      KitchenPrinterIdent = "187",
      PrintablePrinterLabelId = 7,
    };
    /// <summary>
    /// Same KitchenName and label id 1 as _productItem1, under a different Ident and printer ident.
    /// </summary>
    private static readonly ProductItem _productItem8 = new() {
      Ident = "13",
      Name = "Капучино",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "188",
      PrintablePrinterLabelId = 1,
    };
    /// <summary>
    /// Has no ParentIdent, yet carries the same alcohol and split values as _productItem3, so these
    /// fields do not depend on a product having a parent.
    /// </summary>
    private static readonly ProductItem _productItem9 = new() {
      Ident = "14",
      Name = "Штрудель",
      KitchenName = "Кухня пекарни",
      KitchenPrinterIdent = "189", 
      PrintablePrinterLabelId = 2,
      PositionAlcoholDecMass = 4.311f,
      PositionBalancePrice = 13.11f,
      MarkType = ProductMarkType.Alcohol,
      MinimumXPossibleStep = 20,
      GroupModifierSplitModel = new()
      {
        Price = 131,
        ServingType = ProductServingType.None,
        SplitType = ProductSplitType.Averaging
      }
    };
    /// <summary>
    /// Kitchen name and label id match _productItem8 and _productItem1; only Ident, Name and
    /// printer ident differ.
    /// </summary>
    private static readonly ProductItem _productItem10 = new() {
      Ident = "15",
      Name = "Эспрессо",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "190",
      PrintablePrinterLabelId = 1,
    };
    /// <summary>
    /// Items 11 to 14, 21 and 22 share KitchenName "АЯЯЯЙ" and label id 9.
    /// </summary>
    private static readonly ProductItem _productItem11 = new() {
      Ident = "16",
      Name = "Товар104",
      KitchenName = "АЯЯЯЙ",
      KitchenPrinterIdent = "191",
      PrintablePrinterLabelId = 9,
    };
    private static readonly ProductItem _productItem12 = new() {
      Ident = "17",
      Name = "Товар202",
      KitchenName = "АЯЯЯЙ",
      KitchenPrinterIdent = "192",
      PrintablePrinterLabelId = 9,
    };
    private static readonly ProductItem _productItem13 = new() {
      Ident = "18",
      Name = "Товар303",
      KitchenName = "АЯЯЯЙ",
      KitchenPrinterIdent = "193",
      PrintablePrinterLabelId = 9,
    };
    private static readonly ProductItem _productItem14 = new() {
      Ident = "19",
      Name = "Товар404",
      KitchenName = "АЯЯЯЙ",
      KitchenPrinterIdent = "194",
      PrintablePrinterLabelId = 9,
    };
    /// <summary>
    /// The strudel items 6, 9, 15 and 16 all use KitchenName "Кухня пекарни" and label id 2.
    /// </summary>
    private static readonly ProductItem _productItem15 = new() {
      Ident = "20",
      Name = "Штрудель вишня",
      KitchenName = "Кухня пекарни",
      KitchenPrinterIdent = "195",
      PrintablePrinterLabelId = 2,
    };
    private static readonly ProductItem _productItem16 = new() {
      Ident = "21",
      Name = "Штрудель 2 вишни",
      KitchenName = "Кухня пекарни",
      KitchenPrinterIdent = "196",
      PrintablePrinterLabelId = 2,
    };
    /// <summary>
    /// Label id 8 is set here and on _productItem33_image.
    /// </summary>
    private static readonly ProductItem _productItem17 = new() {
      Ident = "22",
      Name = "Чай",
      KitchenName = "Кухняяяя",
      KitchenPrinterIdent = "197",
      PrintablePrinterLabelId = 8,
    };
    /// <summary>
    /// Label id 30 appears only on this item.
    /// </summary>
    private static readonly ProductItem _productItem18 = new() {
      Ident = "23",
      Name = "Индивидуальное",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "198",
      PrintablePrinterLabelId = 30,
    };
    /// <summary>
    /// Idents "24" to "27" on items 19 to 22 match the Article values of _productListItem_product19
    /// to 22.
    /// </summary>
    private static readonly ProductItem _productItem19 = new() {
      Ident = "24",
      Name = "Товар 1",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "199",
      PrintablePrinterLabelId = 1,
    };
    private static readonly ProductItem _productItem20 = new() {
      Ident = "25",
      Name = "Товар 2",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "200",
      PrintablePrinterLabelId = 1,
    };
    private static readonly ProductItem _productItem21 = new() {
      Ident = "26",
      Name = "Товар 1.2",
      KitchenName = "АЯЯЯЙ",
      KitchenPrinterIdent = "201",
      PrintablePrinterLabelId = 9,
    };
    private static readonly ProductItem _productItem22 = new() {
      Ident = "27",
      Name = "Товар 2.2",
      KitchenName = "АЯЯЯЙ",
      KitchenPrinterIdent = "202",
      PrintablePrinterLabelId = 9,
    };
    // PREPARED
    private static readonly ProductItem _productItem23_Prepared = new() {
      Id = Guid.NewGuid(),
      MeasureName = "упак",
      Ident = "40",
      Name = "Сырок", 
      KitchenName = "Кухня Уихыва",
      KitchenPrinterIdent = "203",
      TaxPercent = 20,
      Type = ProductType.Prepared,
      PurchasePrice = 65,
      PrintablePrinterLabelId = 1,
    };
    /// <summary>
    /// Like each Prepared and Goods item, its Id comes from Guid.NewGuid at type initialisation.
    /// _productListItem_product24 copies this Id and Name, so the two records agree within one
    /// process run, while the Id changes on every restart and cannot be hard-coded in a test.
    /// </summary>
    private static readonly ProductItem _productItem24_Prepared = new() {
      Id = Guid.NewGuid(),
      MeasureName = "упак",
      Ident = "41",
      Name = "Сырок 2",
      KitchenName = "Кухня Уихыва",
      KitchenPrinterIdent = "204",
      TaxPercent = 20,
      Type = ProductType.Prepared,
      PurchasePrice = 60,
      PrintablePrinterLabelId = 1,
    };
    /// <summary>
    /// PurchasePrice is 70. The four Prepared items run 65, 60, 70, 75, and the four Goods items
    /// repeat that sequence.
    /// </summary>
    private static readonly ProductItem _productItem25_Prepared = new() {
      Id = Guid.NewGuid(),
      MeasureName = "упак",
      Ident = "42",
      Name = "Сырок 3",
      KitchenName = "Кухня Уихыва",
      KitchenPrinterIdent = "205",
      TaxPercent = 20,
      Type = ProductType.Prepared,
      PurchasePrice = 70,
      PrintablePrinterLabelId = 1,
    };
    /// <summary>
    /// Its Name matches that of _orderItem6, but _orderItem6 has a fixed Id and is not linked to
    /// this item's random one.
    /// </summary>
    private static readonly ProductItem _productItem26_Prepared = new() {
      Id = Guid.NewGuid(),
      MeasureName = "упак",
      Ident = "43",
      Name = "Сырок 4",
      KitchenName = "Кухня Уихыва",
      KitchenPrinterIdent = "206",
      TaxPercent = 20,
      Type = ProductType.Prepared,
      PurchasePrice = 75,
      PrintablePrinterLabelId = 1,
    };
    // GOODS
    private static readonly ProductItem _productItem27_Goods = new() {
      Id = Guid.NewGuid(),
      MeasureName = "упак",
      Ident = "50",
      Name = "Кирпич",
      KitchenName = "Кухня Уихыва",
      KitchenPrinterIdent = "208",
      TaxPercent = 20,
      Type = ProductType.Goods,
      PurchasePrice = 65,
      PrintablePrinterLabelId = 1,
    };
    /// <summary>
    /// Type is Goods instead of Prepared; otherwise it is built like the Prepared items, with the
    /// same measure name, tax percent and label id.
    /// </summary>
    private static readonly ProductItem _productItem28_Goods = new() {
      Id = Guid.NewGuid(),
      MeasureName = "упак",
      Ident = "51",
      Name = "Банка с огурцами",
      KitchenName = "Кухня Уихыва",
      KitchenPrinterIdent = "209",
      TaxPercent = 20,
      Type = ProductType.Goods,
      PurchasePrice = 60,
      PrintablePrinterLabelId = 1,
    };
    /// <summary>
    /// Part of the Goods run; _productListItem_product29 copies its random Id and its Name.
    /// </summary>
    private static readonly ProductItem _productItem29_Goods = new() {
      Id = Guid.NewGuid(),
      MeasureName = "упак",
      Ident = "52",
      Name = "Учимся или нет",
      KitchenName = "Кухня Уихыва",
      KitchenPrinterIdent = "210",
      TaxPercent = 20,
      Type = ProductType.Goods,
      PurchasePrice = 70,
      PrintablePrinterLabelId = 1,
    };
    /// <summary>
    /// Last of the four Goods items; _productListItem_product30 copies its random Id and its Name.
    /// </summary>
    private static readonly ProductItem _productItem30_Goods = new() {
      Id = Guid.NewGuid(),
      MeasureName = "упак",
      Ident = "53",
      Name = "Бумага туалетная",
      KitchenName = "Кухня Уихыва",
      KitchenPrinterIdent = "211",
      TaxPercent = 20,
      Type = ProductType.Goods,
      PurchasePrice = 75,
      PrintablePrinterLabelId = 1,
    };

    /// <summary>
    /// No Id, MeasureName or KitchenName is set, so all three keep their defaults. _image1 and
    /// _productListItem_product31_images copy that default Id, and the same default holds on all
    /// five image items, so Id cannot tell them apart; ImageId 1 is the link to _image1 instead.
    /// </summary>
    private static readonly ProductItem _productItem31_image = new() {
      Ident = "60",
      Name = "Изображения 1",
      ImageId = 1,
      KitchenPrinterIdent = "212",
      PrintablePrinterLabelId = 4,
    };
    /// <summary>
    /// ImageId 2 ties this item to _image2 and to the Image with Id 2 on
    /// _productListItem_product32_images.
    /// </summary>
    private static readonly ProductItem _productItem32_image = new() {
      Ident = "61",
      Name = "Изображения 2",
      KitchenPrinterIdent = "213",
      ImageId = 2,
      PrintablePrinterLabelId = 5,
    };
    /// <summary>
    /// ImageId 3 links to _image3; label id 8 matches _productItem17.
    /// </summary>
    private static readonly ProductItem _productItem33_image = new() {
      Ident = "62",
      Name = "Изображения 3",
      KitchenPrinterIdent = "214",
      ImageId = 3,
      PrintablePrinterLabelId = 8,
    };
    /// <summary>
    /// ImageId 4 links to _image4; label id 12 appears only on this item.
    /// </summary>
    private static readonly ProductItem _productItem34_image = new() {
      Ident = "63",
      Name = "Изображения 4",
      KitchenPrinterIdent = "215",
      ImageId = 4,
      PrintablePrinterLabelId = 12,
    };
    /// <summary>
    /// ImageId 5 links to _image5; label id 22 appears only on this item.
    /// </summary>
    private static readonly ProductItem _productItem35_image = new() {
      Ident = "64",
      Name = "Изображения 5",
      KitchenPrinterIdent = "216",
      ImageId = 5,
      PrintablePrinterLabelId = 22,
    };

    /// <summary>
    /// ImageBase64 is a base64 string. All five images use the same data; they differ only in Id,
    /// Ident and Name.
    /// </summary>
    private static readonly ProductImage _image1 = new() { Id = 1, ProductId = _productItem31_image.Id, Ident = "60", Name = "Изображения 1",
      ImageBase64 = @"iVBORw0KGgoAAAANSUhEUgAAAAUAAAAFCAYAAACNbyblAAAAHElEQVQI12P4//8/w38GIAXDIBKE0DHxgljNBAAO9TXL0Y4OHwAAAABJRU5ErkJggg==", };
    /// <summary>
    /// Id 2 matches _productItem32_image.ImageId; ProductId copies that item's unset Id, the same
    /// value every image here receives.
    /// </summary>
    private static readonly ProductImage _image2 = new() { Id = 2, ProductId = _productItem32_image.Id, Ident = "61", Name = "Изображения 2",
      ImageBase64 = @"iVBORw0KGgoAAAANSUhEUgAAAAUAAAAFCAYAAACNbyblAAAAHElEQVQI12P4//8/w38GIAXDIBKE0DHxgljNBAAO9TXL0Y4OHwAAAABJRU5ErkJggg==" };
    /// <summary>
    /// Id 3 matches _productItem33_image.ImageId and one of the three Image entries on
    /// _productListItem_product12.
    /// </summary>
    private static readonly ProductImage _image3 = new() { Id = 3, ProductId = _productItem33_image.Id, Ident = "62", Name = "Изображения 3",
      ImageBase64 = @"iVBORw0KGgoAAAANSUhEUgAAAAUAAAAFCAYAAACNbyblAAAAHElEQVQI12P4//8/w38GIAXDIBKE0DHxgljNBAAO9TXL0Y4OHwAAAABJRU5ErkJggg==" };
    /// <summary>
    /// Id 4 matches _productItem34_image.ImageId and the single Image on
    /// _productListItem_product34_images.
    /// </summary>
    private static readonly ProductImage _image4 = new() { Id = 4, ProductId = _productItem34_image.Id, Ident = "63", Name = "Изображения 4",
      ImageBase64 = @"iVBORw0KGgoAAAANSUhEUgAAAAUAAAAFCAYAAACNbyblAAAAHElEQVQI12P4//8/w38GIAXDIBKE0DHxgljNBAAO9TXL0Y4OHwAAAABJRU5ErkJggg==" };
    /// <summary>
    /// Id 5 matches _productItem35_image.ImageId and the single Image on
    /// _productListItem_product35_images.
    /// </summary>
    private static readonly ProductImage _image5 = new() { Id = 5, ProductId = _productItem35_image.Id, Ident = "64", Name = "Изображения 5",
      ImageBase64 = @"iVBORw0KGgoAAAANSUhEUgAAAAUAAAAFCAYAAACNbyblAAAAHElEQVQI12P4//8/w38GIAXDIBKE0DHxgljNBAAO9TXL0Y4OHwAAAABJRU5ErkJggg==" };

    /// <summary>
    /// EndDate is DateTime.Now plus 50 days, read once at type initialisation in local time: if
    /// MockData is first touched at 09:00 on some day, every price ends at 09:00 fifty days later.
    /// ProductId is the lowercase text of _productListItem_product1's Id, and Price 65 equals that
    /// item's SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice1 = new() { MaterialId = "68d91103-dafe-11ef-a32d-0050569f2b87", ProductId = "7ec5cdd3-8c11-11ea-896b-10bf48cdc0ea", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product2 (7EC5CDD4…); Price 64 equals its SalePrice. MaterialId
    /// and ProductId are strings, so matching them against Guid Ids means formatting or parsing one
    /// side.
    /// </summary>
    private static readonly ProductPrice _productPrice2 = new() { MaterialId = "68d91104-dafe-11ef-a32d-0050569f2b87", ProductId = "7ec5cdd4-8c11-11ea-896b-10bf48cdc0ea", Price = 64, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product3 (7EC5CDD6…); Price 67 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice3 = new() { MaterialId = "68d91106-dafe-11ef-a32d-0050569f2b87", ProductId = "7ec5cdd6-8c11-11ea-896b-10bf48cdc0ea", Price = 67, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product4 (96480685…); Price 65 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice4 = new() { MaterialId = "68d91148-dafe-11ef-a32d-0050569f2b87", ProductId = "96480685-da65-11ef-a32d-0050569f2b87", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product5 (A304B5CD…); Price 64 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice5 = new() { MaterialId = "68d91149-dafe-11ef-a32d-0050569f2b87", ProductId = "a304b5cd-da65-11ef-a32d-0050569f2b87", Price = 64, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product6 (a304b5d1…); Price 67 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice6 = new() { MaterialId = "68d9114b-dafe-11ef-a32d-0050569f2b87", ProductId = "a304b5d1-da65-11ef-a32d-0050569f2b87", Price = 67, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// MaterialId repeats the one on _productPrice1, as it does on prices 10 to 15, so MaterialId
    /// is not unique and cannot key a lookup on its own. ProductId points at
    /// _productListItem_product7.
    /// </summary>
    private static readonly ProductPrice _productPrice7 = new() { MaterialId = "68d91103-dafe-11ef-a32d-0050569f2b87", ProductId = "a304b5cc-da65-11ef-a32d-0050569f2b87", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product8 (bfae4762…) with Price 64; MaterialId repeats
    /// _productPrice2's.
    /// </summary>
    private static readonly ProductPrice _productPrice8 = new() { MaterialId = "68d91104-dafe-11ef-a32d-0050569f2b87", ProductId = "bfae4762-da65-11ef-a32d-0050569f2b87", Price = 64, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product9 (c1e9e632…) with Price 67; MaterialId repeats
    /// _productPrice3's, as it does again on prices 16 to 18.
    /// </summary>
    private static readonly ProductPrice _productPrice9 = new() { MaterialId = "68d91106-dafe-11ef-a32d-0050569f2b87", ProductId = "c1e9e632-da65-11ef-a32d-0050569f2b87", Price = 67, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product10 (b67ccf95…); Price 65 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice10 = new() { MaterialId = "68d91103-dafe-11ef-a32d-0050569f2b87", ProductId = "b67ccf95-da65-11ef-a32d-0050569f2b87", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product11 (b8a63063…).
    /// </summary>
    private static readonly ProductPrice _productPrice11 = new() { MaterialId = "68d91103-dafe-11ef-a32d-0050569f2b87", ProductId = "b8a63063-da65-11ef-a32d-0050569f2b87", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product12 (b9ad1d00…).
    /// </summary>
    private static readonly ProductPrice _productPrice12 = new() { MaterialId = "68d91103-dafe-11ef-a32d-0050569f2b87", ProductId = "b9ad1d00-da65-11ef-a32d-0050569f2b87", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product13 (b67ccf96…), whose Id differs from product10's only in
    /// the last digit of the first group.
    /// </summary>
    private static readonly ProductPrice _productPrice13 = new() { MaterialId = "68d91103-dafe-11ef-a32d-0050569f2b87", ProductId = "b67ccf96-da65-11ef-a32d-0050569f2b87", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product14 (c56afdaa…).
    /// </summary>
    private static readonly ProductPrice _productPrice14 = new() { MaterialId = "68d91103-dafe-11ef-a32d-0050569f2b87", ProductId = "c56afdaa-da65-11ef-a32d-0050569f2b87", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product15 (c56afdab…).
    /// </summary>
    private static readonly ProductPrice _productPrice15 = new() { MaterialId = "68d91103-dafe-11ef-a32d-0050569f2b87", ProductId = "c56afdab-da65-11ef-a32d-0050569f2b87", Price = 65, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product16 (d1248248…); Price 67 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice16 = new() { MaterialId = "68d91106-dafe-11ef-a32d-0050569f2b87", ProductId = "d1248248-da65-11ef-a32d-0050569f2b87", Price = 67, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product17 (b86c7f00…); Price 67 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice17 = new() { MaterialId = "68d91106-dafe-11ef-a32d-0050569f2b87", ProductId = "b86c7f00-da65-11ef-a32d-0050569f2b87", Price = 67, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product18 (c3d0e805…).
    /// </summary>
    private static readonly ProductPrice _productPrice18 = new() { MaterialId = "68d91106-dafe-11ef-a32d-0050569f2b87", ProductId = "c3d0e805-da65-11ef-a32d-0050569f2b87", Price = 67, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// MaterialId is the same on prices 19 to 22. ProductId points at _productListItem_product19
    /// (88C9A306…), and Price 6 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice19 = new() { MaterialId = "ad005356-9160-11e4-8284-10bf48cdc0e9", ProductId = "88c9a306-b04f-11e4-b763-10bf48cdc0e9", Price = 6, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product20 (88C9A305…), whose Id is one below product19's in the
    /// first group.
    /// </summary>
    private static readonly ProductPrice _productPrice20 = new() { MaterialId = "ad005356-9160-11e4-8284-10bf48cdc0e9", ProductId = "88c9a305-b04f-11e4-b763-10bf48cdc0e9", Price = 6, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product21 (88C9A307…); Price 6 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice21 = new() { MaterialId = "ad005356-9160-11e4-8284-10bf48cdc0e9", ProductId = "88c9a307-b04f-11e4-b763-10bf48cdc0e9", Price = 6, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// Points at _productListItem_product22 (88C9A308…); Price 6 equals its SalePrice.
    /// </summary>
    private static readonly ProductPrice _productPrice22 = new() { MaterialId = "ad005356-9160-11e4-8284-10bf48cdc0e9", ProductId = "88c9a308-b04f-11e4-b763-10bf48cdc0e9", Price = 6, EndDate = DateTime.Now.AddDays(50) };
    /// <summary>
    /// For prices 30 to 35, MaterialId and ProductId hold the same hex digits as the ProductPriceId
    /// and Id of _orderItem1 to _orderItem6 in that order, written in upper case with the last two
    /// groups joined into one.
    /// </summary>
    private static readonly ProductPrice _productPrice30 = new() { MaterialId = "3D772A96-0A6C-D00E-2BB32E958E966FB9", ProductId = "7EC8DDF3-9F0C-50B1-11EFF9C3D8627D29", Price = 666, EndDate = DateTime.Now.AddDays(50) };
    private static readonly ProductPrice _productPrice31 = new() { MaterialId = "C2592B98-0ACF-9322-73FC7DF3542D34E9", ProductId = "7EC8DDD7-69E5-5B46-9EAB605D7EB27D9F", Price = 444, EndDate = DateTime.Now.AddDays(50) };
    private static readonly ProductPrice _productPrice32 = new() { MaterialId = "3D715624-0A6C-CCB1-278FB12796FCB389", ProductId = "EB759DF0-29D8-AA06-6A9379ECDF3711B8", Price = 156, EndDate = DateTime.Now.AddDays(50) };
    private static readonly ProductPrice _productPrice33 = new() { MaterialId = "3D748F86-0A6C-C807-282930DE15CB90A3", ProductId = "7EC8DE00-1C51-07FC-3169A1CB307E1ADD", Price = 95, EndDate = DateTime.Now.AddDays(50) };
    private static readonly ProductPrice _productPrice34 = new() { MaterialId = "3D7458B6-0A6C-C807-284D3EA97B923717", ProductId = "7EC8DE00-991A-AE4B-2FCD4FE0D5E513E5", Price = 175, EndDate = DateTime.Now.AddDays(50) };
    private static readonly ProductPrice _productPrice35 = new() { MaterialId = "3D7458B5-0A6C-C807-2310C7BC1CBF394D", ProductId = "7EC8DE00-991A-AE4B-2FCD4FE0D5D26F0D", Price = 195, EndDate = DateTime.Now.AddDays(50) };

    /// <summary>
    /// Folders and products use the same ProductListItem type. Children go in Records1 or Records2,
    /// and Sort orders the siblings. A folder that lists items declared below it is built on each
    /// read, since static fields are initialised in the order they are written.
    /// </summary>
    private static ProductListItem _productListItem_folder1 => new() 
    {
      Id = new Guid("0A4A3D59-255A-4C4D-A888-E550F2DFE72C"),
      Name = "Новая папочка",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 2,
      Records1 = [_productListItem_product1, _productListItem_product2]
    };
    /// <summary>
    /// Its children go in Records2 rather than Records1. _productListItem_product21 and 22 have no
    /// ParentId, so this folder's list is their only placement. It is a property because both
    /// products are declared further down.
    /// </summary>
    private static ProductListItem _productListItem_folder2 => new() 
    {
      Id = new Guid("4639538F-DC06-4DE6-BF09-DAF6A8E83130"),
      Name = "Товары2",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 2,
      Records2 = [_productListItem_product21, _productListItem_product22]
    };
    /// <summary>
    /// Records2 is set to an empty collection here, while folders 1 and 2 leave one of their two
    /// lists unset, so consumers see both empty and unset child lists. _productListItem_product3
    /// and 4 are listed here although their ParentId names _productListItem_folder13, so walking
    /// Records1 and following ParentId give different trees.
    /// </summary>
    private static ProductListItem _productListItem_folder3 => new() 
    {
      Id = new Guid("7A2B8109-22E1-4A73-8FF7-DD9D2F2D7368"),
      Name = "Товары3",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 3,
      Records1 = [_productListItem_product3, _productListItem_product4],
      Records2 = []
    };
    /// <summary>
    /// Mixes eight products in Records1 with a subfolder in Records2. Products 9 to 16 point back
    /// here through ParentId, as do products 6, 7, 8, 17 and 19, which are not in Records1. It must
    /// be a property: _productListItem_folder13 is declared below, and a field initialiser here
    /// would read that field's default value.
    /// </summary>
    private static ProductListItem _productListItem_folder4 => new() 
    {
      Id = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Name = "Товары5",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 5,
      Records1 = [_productListItem_product9, _productListItem_product10, _productListItem_product11, _productListItem_product12,
        _productListItem_product13, _productListItem_product14, _productListItem_product15, _productListItem_product16],
      Records2 = [_productListItem_folder13]
    };
    /// <summary>
    /// Folders 5 to 13 have no child lists and reference nothing below them, so they are plain
    /// readonly fields built once. Their Sort values run 6 to 13 in field order, with folder13 at
    /// 15.
    /// </summary>
    private static readonly ProductListItem _productListItem_folder5 = new() 
    {
      Id = new Guid("2A5C5A99-9C1E-46CC-A046-77C58F194926"),
      Name = "Товары6",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 6
    };
    private static readonly ProductListItem _productListItem_folder6 = new() 
    {
      Id = new Guid("F48EB910-4628-4D01-A128-C53144ADCD73"),
      Name = "Товары7",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 7
    };
    private static readonly ProductListItem _productListItem_folder7 = new() 
    {
      Id = new Guid("FA6551C1-5DBB-4AF2-99C0-1C7D86EED8EE"),
      Name = "Товары8",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 8
    };
    /// <summary>
    /// The only folder with Include set to false; its other fields follow the same pattern as its
    /// neighbours.
    /// </summary>
    private static readonly ProductListItem _productListItem_folder8 = new() 
    {
      Id = new Guid("40E2CD4D-82EB-4ACA-A8A3-7337DE352867"),
      Name = "Товары9",
      ProductGroup = ProductGroup.Use,
      Include = false,
      Sort = 9
    };
    private static readonly ProductListItem _productListItem_folder9 = new() 
    {
      Id = new Guid("C188ED9B-06B1-4B07-97E4-F5F41FA1F23B"),
      Name = "Товары10",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 10
    };
    private static readonly ProductListItem _productListItem_folder10 = new() 
    {
      Id = new Guid("EEA803C5-E2C4-4D13-A9DB-04D31A0E53CE"),
      Name = "Товары11",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 11
    };
    private static readonly ProductListItem _productListItem_folder11 = new() 
    {
      Id = new Guid("2CC3B05A-067B-48D5-8998-BA0301A45CB4"),
      Name = "Товары12",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 12
    };
    private static readonly ProductListItem _productListItem_folder12 = new() 
    {
      Id = new Guid("89DD18A4-CB5F-4EE8-9AD3-AA1AE7199E05"),
      Name = "Товары13",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 13
    };
    /// <summary>
    /// ParentId holds the Id of _productListItem_folder4 (9507467A…). Products in this file point
    /// to folders through their ParentId property.
    /// </summary>
    private static readonly ProductListItem _productListItem_folder13 = new() 
    {
      Id = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Name = "Товары5.1",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 15
    };
    /// <summary>
    /// Lists _productListItem_product23 to 26, whose ParentId names _productListItem_folder13, not
    /// this folder. This folder, _productListItem_folder15_Goods, _productListItem_folder16_Images
    /// and _productListItem_folder13 all have Sort 15, so their relative order depends on how the
    /// consumer breaks ties.
    /// </summary>
    private static ProductListItem _productListItem_folder14_Prepared => new() 
    {
      Id = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC811"),
      Name = "Сырки",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 15,
      Records1 = [_productListItem_product23, _productListItem_product24,
        _productListItem_product25, _productListItem_product26]
    };
    /// <summary>
    /// The Goods products go in Records2, as in _productListItem_folder2, and Records1 stays unset.
    /// </summary>
    private static ProductListItem _productListItem_folder15_Goods => new() 
    {
      Id = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC822"),
      Name = "Banki",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 15,
      Records2 = [_productListItem_product27, _productListItem_product28,
        _productListItem_product29, _productListItem_product30]
    };
    /// <summary>
    /// Built anew on each read like the other folders with children, but the five image products it
    /// lists are shared instances, so two reads give different folder objects holding the same
    /// products.
    /// </summary>
    private static ProductListItem _productListItem_folder16_Images => new() 
    {
      Id = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC833"),
      Name = "Images",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 15,
      Records1 = [_productListItem_product31_images, _productListItem_product32_images,
        _productListItem_product33_images, _productListItem_product34_images,
        _productListItem_product35_images]
    };

    /// <summary>
    /// Has no ParentId, so it is top level by that link; _productListItem_folder1 places it through
    /// Records1. Kitchen is an int here, whereas ProductItem uses a KitchenName string.
    /// MinimumXPossibleStep is 0.333333333 here while _productItem1 has 20, so each record type
    /// keeps its own step value.
    /// </summary>
    private static readonly ProductListItem _productListItem_product1 = new()
    {
      Id = new Guid("7EC5CDD3-8C11-11EA-896B-10BF48CDC0EA"),
      Name = "БЛЮДО В БАНКЕ",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 0,
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 3,
      Kitchen = 63,
      TaxPercent = 20,
      Images = null,
      Article = "9",
      Barcodes = null,
      DiscountAvailable = true,
      MarkType = ProductMarkType.Alcohol,
      SalePrice = 65,
      PositionAlcoholDecMass = 3.16,
      PositionBalancePrice = 1.12,
      MinimumXPossibleStep = 0.333333333,
      GroupModifierSplitModel = new()
      {
        Price = 50,
        ServingType = ProductServingType.None,
        SplitType = ProductSplitType.Averaging
      }
    };

    /// <summary>
    /// Shares Sort 0 with _productListItem_product1 inside _productListItem_folder1, so their order
    /// rests on list position or on the consumer's tie rule.
    /// </summary>
    private static readonly ProductListItem _productListItem_product2 = new()
    {
      Id = new Guid("7EC5CDD4-8C11-11EA-896B-10BF48CDC0EA"),
      Name = "Блюдо в банке",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 0,
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 102,
      Kitchen = 64,
      TaxPercent = 20,
      Images = null,
      Article = "10",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 64,
    };

    /// <summary>
    /// ParentId is the Id of _productListItem_folder13. HasModifiers is true only here, together with
    /// a GroupModifierSplitModel.
    /// </summary>
    private static readonly ProductListItem _productListItem_product3 = new()
    {
      Id = new Guid("7EC5CDD6-8C11-11EA-896B-10BF48CDC0EA"),
      Name = "Пельмени в банке",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 0,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 8,
      Kitchen = 66,
      TaxPercent = 20,
      Images = null,
      Article = "1",
      Barcodes = null,
      DiscountAvailable = true,
      HasModifiers = true,
      MarkType = ProductMarkType.Alcohol,
      SalePrice = 67,
      PositionAlcoholDecMass = 4.311,
      PositionBalancePrice = 13.11,
      MinimumXPossibleStep = 0.05,
      GroupModifierSplitModel = new()
      {
        Price = 131,
        ServingType = ProductServingType.None,
        SplitType = ProductSplitType.Averaging
      }
    };

    /// <summary>
    /// The only list item measured in grams (GramsType, "г."), still with Measure 1.000 like the
    /// piece items.
    /// </summary>
    private static readonly ProductListItem _productListItem_product4 = new()
    {
      Id = new Guid("96480685-DA65-11EF-A32D-0050569F2B87"),
      Name = "Суфле со сливочным кремом в банке",  
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 1,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.GramsType,
      Measure = 1.000,
      MeasureName = "г.",
      Balance = 120,
      Kitchen = 64,
      TaxPercent = 20,
      Images = null,
      Article = "2",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 65,
    };

    /// <summary>
    /// Its ParentId names _productListItem_folder13, but no folder lists it in Records1 or
    /// Records2, so only ParentId places it in the tree.
    /// </summary>
    private static readonly ProductListItem _productListItem_product5 = new()
    {
      Id = new Guid("A304B5CD-DA65-11EF-A32D-0050569F2B87"),
      Name = "Блинчики со сгущенным молоком в банке",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 2,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 36,
      Kitchen = 64,
      TaxPercent = 20,
      Images = null,
      Article = "3",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 64,
    };

    /// <summary>
    /// Its ParentId names _productListItem_folder4, yet that folder's Records1 starts at product9.
    /// Sort 3 continues the run that starts at 0 with products 1 to 3.
    /// </summary>
    private static readonly ProductListItem _productListItem_product6 = new()
    {
      Id = new Guid("a304b5d1-da65-11ef-a32d-0050569f2b87"),
      Name = "Штрудель яблочный",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 3,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 36,
      Kitchen = 64,
      TaxPercent = 20,
      Images = null,
      Article = "11",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 67,
    };

    /// <summary>
    /// Same parent as product6 and not listed in _productListItem_folder4.Records1 either; Sort 4.
    /// </summary>
    private static readonly ProductListItem _productListItem_product7 = new()
    {
      Id = new Guid("a304b5cc-da65-11ef-a32d-0050569f2b87"),
      Name = "Капучино Латте",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 4,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 106,
      Kitchen = 64,
      TaxPercent = 20,
      Images = null,
      Article = "12",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 65,
    };

    /// <summary>
    /// Sort runs 3 to 14 across products 6 to 17 under _productListItem_folder4, and products 18 to
    /// 22 continue with 16 to 20.
    /// </summary>
    private static readonly ProductListItem _productListItem_product8 = new()
    {
      Id = new Guid("bfae4762-da65-11ef-a32d-0050569f2b87"),
      Name = "Капучино",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 5,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 36,
      Kitchen = 64,
      TaxPercent = 20,
      Images = null,
      Article = "13",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 64,
    };

    /// <summary>
    /// The first entry of _productListItem_folder4.Records1. It carries alcohol and split values
    /// like _productListItem_product3, but MarkType is left unset.
    /// </summary>
    private static readonly ProductListItem _productListItem_product9 = new()
    {
      Id = new Guid("c1e9e632-da65-11ef-a32d-0050569f2b87"),
      Name = "Штрудель",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 6,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 26,
      Kitchen = 67,
      TaxPercent = 20,
      Images = null,
      Article = "14",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 67,
      PositionAlcoholDecMass = 4.311,
      PositionBalancePrice = 13.11,
      MinimumXPossibleStep = 0.05,
      GroupModifierSplitModel = new()
      {
        Price = 131,
        ServingType = ProductServingType.None,
        SplitType = ProductSplitType.Averaging
      }
    };

    /// <summary>
    /// Kitchen 63, the same value as _productListItem_product1; products 11 to 35 all use 55.
    /// </summary>
    private static readonly ProductListItem _productListItem_product10 = new()
    {
      Id = new Guid("b67ccf95-da65-11ef-a32d-0050569f2b87"),
      Name = "Эспрессо",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 7,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 112,
      Kitchen = 63,
      TaxPercent = 20,
      Images = null,
      Article = "15",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 65,
    };

    /// <summary>
    /// Balance 112 is shared by products 10 to 17.
    /// </summary>
    private static readonly ProductListItem _productListItem_product11 = new()
    {
      Id = new Guid("b8a63063-da65-11ef-a32d-0050569f2b87"),
      Name = "Товар104",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 8,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 112,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "16",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 65,
    };

    /// <summary>
    /// The only product among 1 to 22 with Images. Its three entries carry only Ids 1 to 3,
    /// matching _image1 to _image3 and the ImageId of _productItem31_image to 33.
    /// </summary>
    private static readonly ProductListItem _productListItem_product12 = new()
    {
      Id = new Guid("b9ad1d00-da65-11ef-a32d-0050569f2b87"),
      Name = "Товар202",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 9,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 112,
      Kitchen = 55,
      TaxPercent = 20,
      Images = [
        new Image { Id = 1},
        new Image { Id = 2},
        new Image { Id = 3}
      ],
      Article = "17",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 65,
    };

    /// <summary>
    /// Listed in _productListItem_folder4.Records1 and also pointing there through ParentId, so
    /// both links agree for this item.
    /// </summary>
    private static readonly ProductListItem _productListItem_product13 = new()
    {
      Id = new Guid("b67ccf96-da65-11ef-a32d-0050569f2b87"),
      Name = "Товар303",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 10,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 112,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "18",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 65,
    };

    private static readonly ProductListItem _productListItem_product14 = new()
    {
      Id = new Guid("c56afdaa-da65-11ef-a32d-0050569f2b87"),
      Name = "Товар404",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 11,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 112,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "19",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 65,
    };

    private static readonly ProductListItem _productListItem_product15 = new()
    {
      Id = new Guid("c56afdab-da65-11ef-a32d-0050569f2b87"),
      Name = "Штрудель вишня",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 12,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 112,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "20",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 67,
    };

    private static readonly ProductListItem _productListItem_product16 = new()
    {
      Id = new Guid("d1248248-da65-11ef-a32d-0050569f2b87"),
      Name = "Штрудель 2 вишни",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 13,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 112,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "21",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 67,
    };

    /// <summary>
    /// Sort 14 closes the run under _productListItem_folder4; the next product, product18, jumps to
    /// 16.
    /// </summary>
    private static readonly ProductListItem _productListItem_product17 = new()
    {
      Id = new Guid("b86c7f00-da65-11ef-a32d-0050569f2b87"),
      Name = "Чай",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 14,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 112,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "22",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 67,
    };

    /// <summary>
    /// The only product with Balance 0. Its ParentId names _productListItem_folder13 and no folder
    /// lists it.
    /// </summary>
    private static readonly ProductListItem _productListItem_product18 = new()
    {
      Id = new Guid("c3d0e805-da65-11ef-a32d-0050569f2b87"),
      Name = "Индивидуальное",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 16,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 0,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "23",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };

    /// <summary>
    /// Its ParentId names _productListItem_folder4, but it is not in that folder's Records1;
    /// Balance 600 is the largest here.
    /// </summary>
    private static readonly ProductListItem _productListItem_product19 = new()
    {
      Id = new Guid("88C9A306-B04F-11E4-B763-10BF48CDC0E9"),
      Name = "Товар 1",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 17,
      ParentId = new Guid("9507467A-F084-4A9A-9974-2AD57936C15F"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 600,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "24",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6,
    };

    /// <summary>
    /// ParentId names _productListItem_folder13; this item appears in no folder list.
    /// </summary>
    private static readonly ProductListItem _productListItem_product20 = new()
    {
      Id = new Guid("88C9A305-B04F-11E4-B763-10BF48CDC0E9"),
      Name = "Товар 2",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 18,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "25",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6,
    };

    /// <summary>
    /// This entry has no ParentId and is placed through _productListItem_folder2.Records2 instead.
    /// </summary>
    private static readonly ProductListItem _productListItem_product21 = new()
    {
      Id = new Guid("88C9A307-B04F-11E4-B763-10BF48CDC0E9"),
      Name = "Товар 1.2",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 19,
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 500,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "26",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6,
    };

    /// <summary>
    /// Like product21 it has no ParentId and is placed only through
    /// _productListItem_folder2.Records2.
    /// </summary>
    private static readonly ProductListItem _productListItem_product22 = new()
    {
      Id = new Guid("88C9A308-B04F-11E4-B763-10BF48CDC0E9"),
      Name = "Товар 2.2",
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 20,
      Type = ProductListType.Dish,
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = "шт.",
      Balance = 300,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "27",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6,
    };
    // PREPARED
    private static readonly ProductListItem _productListItem_product23 = new()
    {
      Id = _productItem23_Prepared.Id,
      Name = _productItem23_Prepared.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 23,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem23_Prepared.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "33",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// Id, Name and MeasureName come from _productItem24_Prepared, which is declared above and so
    /// already built when this initialiser runs. Type is not set on products 23 to 35.
    /// </summary>
    private static readonly ProductListItem _productListItem_product24 = new()
    {
      Id = _productItem24_Prepared.Id,
      Name = _productItem24_Prepared.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 24,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem24_Prepared.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "34",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// Copies Id, Name and MeasureName from _productItem25_Prepared; Article "35".
    /// </summary>
    private static readonly ProductListItem _productListItem_product25 = new()
    {
      Id = _productItem25_Prepared.Id,
      Name = _productItem25_Prepared.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 25,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem25_Prepared.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "35",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// Copies Id, Name and MeasureName from _productItem26_Prepared; Article "36".
    /// </summary>
    private static readonly ProductListItem _productListItem_product26 = new()
    {
      Id = _productItem26_Prepared.Id,
      Name = _productItem26_Prepared.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 26,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem26_Prepared.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "36",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    // GOODS
    private static readonly ProductListItem _productListItem_product27 = new()
    {
      Id = _productItem27_Goods.Id,
      Name = _productItem27_Goods.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 27,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem27_Goods.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "37",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// Copies Id, Name and MeasureName from _productItem28_Goods. Article runs 37 to 40 over the
    /// Goods products and is independent of the ProductItem Idents "50" to "53".
    /// </summary>
    private static readonly ProductListItem _productListItem_product28 = new()
    {
      Id = _productItem28_Goods.Id,
      Name = _productItem28_Goods.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 28,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem28_Goods.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "38",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// Copies from _productItem29_Goods; listed in _productListItem_folder15_Goods.Records2.
    /// </summary>
    private static readonly ProductListItem _productListItem_product29 = new()
    {
      Id = _productItem29_Goods.Id,
      Name = _productItem29_Goods.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 29,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem29_Goods.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "39",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// Copies from _productItem30_Goods; Sort 30 ends the Goods run.
    /// </summary>
    private static readonly ProductListItem _productListItem_product30 = new()
    {
      Id = _productItem30_Goods.Id,
      Name = _productItem30_Goods.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 30,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem30_Goods.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = null,
      Article = "40",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    // IMAGES
    private static readonly ProductListItem _productListItem_product31_images = new()
    {
      Id = _productItem31_image.Id,
      Name = _productItem31_image.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 31,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem31_image.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = [new Image { Id = 1}],
      Article = "41",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// Id copies the unset Id of _productItem32_image, the same value shared by all five image
    /// products; the single Image entry with Id 2 is what ties it to _image2.
    /// </summary>
    private static readonly ProductListItem _productListItem_product32_images = new()
    {
      Id = _productItem32_image.Id,
      Name = _productItem32_image.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 32,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem32_image.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = [new Image { Id = 2}],
      Article = "42",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// Same pattern as the other image products; the Image entry with Id 3 links it to _image3.
    /// </summary>
    private static readonly ProductListItem _productListItem_product33_images = new()
    {
      Id = _productItem33_image.Id,
      Name = _productItem33_image.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 33,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem33_image.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = [new Image { Id = 3}],
      Article = "43",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// The Image entry with Id 4 links it to _image4.
    /// </summary>
    private static readonly ProductListItem _productListItem_product34_images = new()
    {
      Id = _productItem34_image.Id,
      Name = _productItem34_image.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 34,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem34_image.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = [new Image { Id = 4}],
      Article = "44",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };
    /// <summary>
    /// The Image entry with Id 5 links it to _image5; Sort 35 is the highest among the list items.
    /// </summary>
    private static readonly ProductListItem _productListItem_product35_images = new()
    {
      Id = _productItem35_image.Id,
      Name = _productItem35_image.Name,
      ProductGroup = ProductGroup.Use,
      Include = true,
      Sort = 35,
      ParentId = new Guid("88C9EE4A-B04F-11E4-B763-10BF48CDC0E9"),
      MeasureType = MeasureType.PcsType,
      Measure = 1.000,
      MeasureName = _productItem35_image.MeasureName,
      Balance = 400,
      Kitchen = 55,
      TaxPercent = 20,
      Images = [new Image { Id = 5}],
      Article = "45",
      Barcodes = null,
      DiscountAvailable = true,
      SalePrice = 6
    };

    /// <summary>
    /// ProductsCount 35 equals the number of records in ProductsResponse. PriceScope is null and
    /// Description is empty, so consumers must accept both.
    /// </summary>
    private static readonly ProductsList _productsList1 = new()
    {
      Id = 1,
      Ident = "Основной",
      Name = "Основной",
      Description = "",
      IsEnabled = true,
      IsDefault = true,
      PriceScope = null,
      DepartmentSize = 1,
      ProductsCount = 35,
    };

    /// <summary>
    /// ProductsCount 5 is a stored number; no records list in this class is built from it.
    /// </summary>
    private static readonly ProductsList _productsList2 = new()
    {
      Id = 2,
      Ident = "Прайс",
      Name = "Прайс",
      Description = "",
      IsEnabled = true,
      IsDefault = false,
      PriceScope = null,
      DepartmentSize = 1,
      ProductsCount = 5
    };

    /// <summary>
    /// Returns two shared ProductsList instances. Only _productsList1 has IsDefault set to true.
    /// </summary>
    internal static ProductsListsResponse ProductsListsResponse => new()
    {
      Data = new()
      {
        Records = [_productsList1, _productsList2],
      }
    };

    /// <summary>
    /// Declared public, unlike the other response properties, but inside an internal class its
    /// reach is still limited to that of the class. PageSize 35 with 35 records gives AllPageCount
    /// 1, the ceiling of 35 / 35. Nothing computes these counts, so adding a record means updating
    /// PageSize, AllRecordsCount and AllPageCount by hand.
    /// </summary>
    public static ProductsResponse ProductsResponse => new()
    {
      Data = new()
      {
        PageSize = 35,
        AllPageCount = 1,
        AllRecordsCount = 35,
        CurrentPageNumber = 1,
        Records =
        [
          _productItem1,
          _productItem2,
          _productItem3,
          _productItem4,
          _productItem5,
          _productItem6,
          _productItem7,
          _productItem8,
          _productItem9,
          _productItem10,
          _productItem11,
          _productItem12,
          _productItem13,
          _productItem14,
          _productItem15,
          _productItem16,
          _productItem17,
          _productItem18,
          _productItem19,
          _productItem20,
          _productItem21,
          _productItem22,
          _productItem23_Prepared,
          _productItem24_Prepared,
          _productItem25_Prepared,
          _productItem26_Prepared,
          _productItem27_Goods,
          _productItem28_Goods,
          _productItem29_Goods,
          _productItem30_Goods,
          _productItem31_image,
          _productItem32_image,
          _productItem33_image,
          _productItem34_image,
          _productItem35_image,
        ]
      }
    };

    /// <summary>
    /// Sum 66 is Price 66 times Amount 1 with Discount 0, and _order1's Sum and SumTotal carry the
    /// same 66. The only order item with a Barcodes list. KitchenPrinterIdent "-6" is the same on
    /// all six order items and differs from every product printer ident.
    /// </summary>
    private static readonly OrderItem _orderItem1 = new OrderItem
    {
      Id = Guid.Parse("7EC8DDF3-9F0C-50B1-11EF-F9C3D8627D29"),
      Name = "БЛЮДО В БАНКЕ",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "-6",
      Amount = 1.0f,
      Price = 66.0f,
      Sum = 66.0f,
      Discount = 0.0f,
      TaxPercent = 20.0f,
      ProductPriceId = Guid.Parse("3D772A96-0A6C-D00E-2BB3-2E958E966FB9"),
      PrintablePrinterLabelId = 1,
      Type = OrderItemType.product,
      Status = OrderItemStatus.not_printed,
      PrintingStatus = OrderItemPrintingStatus.NotPrinted,
      Barcodes = new List<ProductVariantBarcode>
      {
        new()
        {
          // ItemVariantId has the digits of this item's ProductPriceId in lower case; Guid.Parse
          // ignores case, so the two parsed values are equal. Package and Default are numbers, and
          // the barcode Value is plain text.
          Id = Guid.Parse("127ba670-88df-4900-b3a6-a2cf09c19f75"),
          Value = "4090128164202",
          Type = "EAN_13",
          Package = 1.0000f,
          Default = 1,
          ItemVariantId = Guid.Parse("3d772a96-0a6c-d00e-2bb3-2e958e966fb9"),
          Code = null,
          OwnerId = null
        }
      }
    };

    /// <summary>
    /// 65 × 1 = 65, the figure that _order2 carries in Sum and SumTotal. Barcodes is not set, so it
    /// keeps the type's default.
    /// </summary>
    private static readonly OrderItem _orderItem2 = new OrderItem
    {
      Id = Guid.Parse("7EC8DDD7-69E5-5B46-9EAB-605D7EB27D9F"),
      Name = "Блюдо в банке",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "-6",
      Amount = 1.0f,
      Price = 65.0f,
      Sum = 65.0f,
      Discount = 0.0f,
      TaxPercent = 20.0f,
      ProductPriceId = Guid.Parse("C2592B98-0ACF-9322-73FC-7DF3542D34E9"),
      PrintablePrinterLabelId = 2,
      Type = OrderItemType.product,
      Status = OrderItemStatus.not_printed,
      PrintingStatus = OrderItemPrintingStatus.NotPrinted
    };

    /// <summary>
    /// Unlike _orderItem1 and 2, it sets Cost and spells out null for many optional fields, and
    /// TaxPercent is 0 here against 20 there. PrintablePrinterLabelId 0 matches none of the
    /// PrintableLabel Ids 1 to 4. OwnerId is shared with _orderItem4.
    /// </summary>
    private static readonly OrderItem _orderItem3 = new OrderItem
    {
      Id = Guid.Parse("EB759DF0-29D8-AA06-6A93-79ECDF3711B8"),
      Name = "Штрудель",
      KitchenName = "Кухня",
      KitchenPrinterIdent = "-6",
      Amount = 1.0f,
      PrintSeparateExt = false,
      PrintSeparate = false,
      Sum = 60.0f,
      Discount = 0.0f,
      Cost = 60.0f,
      Price = 60.0f,
      Images = null,
      ParentId = null,
      Code = null,
      Barcode = null,
      TaxPercent = 0.0f,
      TaxNumber = 0,
      Type = OrderItemType.product,
      MarkCode = null,
      MarkType = null,
      ProductPriceId = Guid.Parse("3D715624-0A6C-CCB1-278F-B12796FCB389"),
      PrintablePrinterLabelId = 0,
      SrcGroupApplied = null,
      GroupModifierSplitModel = null,
      OwnerId = Guid.Parse("3D6F1BBF-0A6C-F779-A147-ADD25335A91C"),
      Status = OrderItemStatus.not_printed,
      PrintingStatus = OrderItemPrintingStatus.NotPrinted
    };

    /// <summary>
    /// Same shape as _orderItem3, with 65 in Sum, Cost and Price and the same OwnerId.
    /// </summary>
    private static readonly OrderItem _orderItem4 = new OrderItem
    {
      Id = Guid.Parse("7EC8DE00-1C51-07FC-3169-A1CB307E1ADD"),
      Name = "Капучино",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "-6",
      Amount = 1.0f,
      PrintSeparateExt = false,
      PrintSeparate = false,
      Sum = 65.0f,
      Discount = 0.0f,
      Cost = 65.0f,
      Price = 65.0f,
      Images = null,
      ParentId = null,
      Code = null,
      Barcode = null,
      TaxPercent = 0.0f,
      TaxNumber = 0,
      Type = OrderItemType.product,
      MarkCode = null,
      MarkType = null,
      ProductPriceId = Guid.Parse("3D748F86-0A6C-C807-2829-30DE15CB90A3"),
      PrintablePrinterLabelId = 0,
      SrcGroupApplied = null,
      GroupModifierSplitModel = null,
      OwnerId = Guid.Parse("3D6F1BBF-0A6C-F779-A147-ADD25335A91C"),
      Status = OrderItemStatus.not_printed,
      PrintingStatus = OrderItemPrintingStatus.NotPrinted
    };

    /// <summary>
    /// Shares its OwnerId with _orderItem6, and that OwnerId differs from the one on items 3 and 4;
    /// Sum, Cost and Price are all 175.
    /// </summary>
    private static readonly OrderItem _orderItem5 = new OrderItem
    {
      Id = Guid.Parse("7EC8DE00-991A-AE4B-2FCD-4FE0D5E513E5"),
      Name = "Сырки",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "-6",
      Amount = 1.0f,
      PrintSeparateExt = false,
      PrintSeparate = false,
      Sum = 175.0f,
      Discount = 0.0f,
      Cost = 175.0f,
      Price = 175.0f,
      Images = null,
      ParentId = null,
      Code = null,
      Barcode = null,
      TaxPercent = 0.0f,
      TaxNumber = 0,
      Type = OrderItemType.product,
      MarkCode = null,
      MarkType = null,
      ProductPriceId = Guid.Parse("3D7458B6-0A6C-C807-284D-3EA97B923717"),
      PrintablePrinterLabelId = 0,
      SrcGroupApplied = null,
      GroupModifierSplitModel = null,
      OwnerId = Guid.Parse("7EC8DD9A-B04F-11E4-B763-10BF48CDC0E9"),
      Status = OrderItemStatus.not_printed,
      PrintingStatus = OrderItemPrintingStatus.NotPrinted
    };

    /// <summary>
    /// Its Name matches _productItem26_Prepared's, but the Ids are unrelated: this one is fixed,
    /// that one random for each run. Sum, Cost and Price are 195.
    /// </summary>
    private static readonly OrderItem _orderItem6 = new OrderItem
    {
      Id = Guid.Parse("7EC8DE00-991A-AE4B-2FCD-4FE0D5D26F0D"),
      Name = "Сырок 4",
      KitchenName = "Кухняяя",
      KitchenPrinterIdent = "-6",
      Amount = 1.0f,
      PrintSeparateExt = false,
      PrintSeparate = false,
      Sum = 195.0f,
      Discount = 0.0f,
      Cost = 195.0f,
      Price = 195.0f,
      Images = null,
      ParentId = null,
      Code = null,
      Barcode = null,
      TaxPercent = 0.0f,
      TaxNumber = 0,
      Type = OrderItemType.product,
      MarkCode = null,
      MarkType = null,
      ProductPriceId = Guid.Parse("3D7458B5-0A6C-C807-2310-C7BC1CBF394D"),
      PrintablePrinterLabelId = 0,
      SrcGroupApplied = null,
      GroupModifierSplitModel = null,
      OwnerId = Guid.Parse("7EC8DD9A-B04F-11E4-B763-10BF48CDC0E9"),
      Status = OrderItemStatus.not_printed,
      PrintingStatus = OrderItemPrintingStatus.NotPrinted
    };

    /// <summary>
    /// CreatedAt and CollectBefore are computed once, at type initialisation, so every response reports
    /// the same times. CollectBefore here is 3 minutes after CreatedAt.
    /// </summary>
    private static readonly Order _order1 = new Order
    {
      Id = Guid.Parse("95b00173-8ead-4a5c-a5c1-97454c17c281"),
      ExternalId = 495,
      CityOrder = 0,
      VisitorsCount = 1,
      CollectBefore = DateTime.Now.AddMinutes(3),
      CreatedAt = DateTime.Now,
      State = DocumentState.Process,
      Sum = 66.0F,
      Discount = 0.0F,
      DiscountPercent = 0.0F,
      Tip = 0.0F,
      SumTotal = 66.0F,
      CustomerName = null,
      CustomerId = null,
      CustomerSource = null,
      CustomerCode = null,
      CustomerCard = null,
      Comment = null,
      CustomerLocation = null,
      Phone = null,
      Guests = null,
      Payments = null,
      Items = new List<OrderItem> { _orderItem1 },
    };

    /// <summary>
    /// Same structure as _order1 with CollectBefore 4 minutes after opening. The Id differs from
    /// _order1 only in its last digit.
    /// </summary>
    private static readonly Order _order2 = new Order
    {
      Id = Guid.Parse("95b00173-8ead-4a5c-a5c1-97454c17c282"),
      ExternalId = 112,
      CityOrder = 0,
      VisitorsCount = 1,
      CollectBefore = DateTime.Now.AddMinutes(4),
      CreatedAt = DateTime.Now,
      State = DocumentState.Process,
      Sum = 65.0F,
      Discount = 0.0F,
      DiscountPercent = 0.0F,
      Tip = 0.0F,
      SumTotal = 65.0F,
      CustomerName = null,
      CustomerId = null,
      CustomerSource = null,
      CustomerCode = null,
      CustomerCard = null,
      Comment = null,
      CustomerLocation = null,
      Phone = null,
      Guests = null,
      Payments = null,
      Items = new List<OrderItem> { _orderItem2 },
    };

    /// <summary>
    /// CollectBefore is 5 hours after CreatedAt. Sum 60 equals the single item's Sum.
    /// </summary>
    private static readonly Order _order3 = new()
    {
      Id = Guid.Parse("95b00173-8ead-4a5c-a5c1-97454c17c283"),
      ExternalId = 774,
      CityOrder = 0,
      VisitorsCount = 1,
      CollectBefore = DateTime.Now.AddHours(5),
      CreatedAt = DateTime.Now,
      State = DocumentState.Process,
      Sum = 60.0F,
      Discount = 0.0F,
      DiscountPercent = 0.0F,
      Tip = 0.0F,
      SumTotal = 60.0F,
      CustomerName = null,
      CustomerId = null,
      CustomerSource = null,
      CustomerCode = null,
      CustomerCard = null,
      Comment = null,
      CustomerLocation = null,
      Phone = null,
      Guests = null,
      Payments = null,
      Items = new List<OrderItem> { _orderItem3 }
    };

    /// <summary>
    /// The Order labels have width and height 0.0, while the GoodsItem labels give 40.0 by 30.0, so
    /// consumers must handle a zero size. Name and LabelTemplate hold the same text here.
    /// </summary>
    private static readonly PrintableLabel _printableLabel1 = new PrintableLabel {
      Id = 1, Name = "CalculationBill", Description = "",
      LabelTemplate = "CalculationBill",
      LabelType = "Order",
      LabelFormat = "HTMLTemplate",
      LabelWidth = 0.0, LabelHeight = 0.0,
    };

    /// <summary>
    /// Same shape as label 1 with a different name and template.
    /// </summary>
    private static readonly PrintableLabel _printableLabel2 = new PrintableLabel {
      Id = 2, Name = "PrepaymentsBill", Description = "",
      LabelTemplate = "PrepaymentsBill",
      LabelType = "Order",
      LabelFormat = "HTMLTemplate",
      LabelWidth = 0.0, LabelHeight = 0.0,
    };

    /// <summary>
    /// Label 4 repeats every value but Id, so a lookup by Name or LabelTemplate finds two matches;
    /// a change to the kitchen template must be made on both.
    /// </summary>
    private static readonly PrintableLabel _printableLabel3 = new PrintableLabel {
      Id = 3, Name = "Kitchen label", Description = "",
      LabelTemplate = "KitchenLabel",
      LabelType = "GoodsItem",
      LabelFormat = "HTMLTemplate",
      LabelWidth = 40.0, LabelHeight = 30.0,
    };

    /// <summary>
    /// A separate instance with the same content as _printableLabel3, so editing one at run time
    /// leaves the other as it was.
    /// </summary>
    private static readonly PrintableLabel _printableLabel4 = new PrintableLabel {
      Id = 4, Name = "Kitchen label", Description = "",
      LabelTemplate = "KitchenLabel",
      LabelType = "GoodsItem",
      LabelFormat = "HTMLTemplate",
      LabelWidth = 40.0, LabelHeight = 30.0,
    };
  }
}
