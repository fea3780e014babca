using System.Text.Json.Serialization;

namespace PosServer.Data.DTO.Enums.ServerEnums.SignalR
{
    /// <summary>
    /// События системы.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum SystemEvents
    {
        /// <summary>
        /// Создан новый заказ.
        /// </summary>
        OrderCreated,

        /// <summary>
        /// Создан новый список внутреннего товара.
        /// </summary>
        InternalProductListCreated,

        /// <summary>
        /// Обновлён список внутреннего товара.
        /// </summary>
        InternalProductListUpdated,

        /// <summary>
        /// Создан новый тип документа.
        /// </summary>
        DocumentTypeCreated,

        /// <summary>
        /// Документ типа обновиден.
        /// </summary>
        DocumentTypeUpdated,

        /// <summary>
        /// Создана кухня.
        /// </summary>
        KitchenCreated,

        /// <summary>
        /// Обновлена кухня.
        /// </summary>
        KitchenUpdated,

        /// <summary>
        /// Создана печатная этикетка.
        /// </summary>
        PrintableLabelCreated,

        /// <summary>
        /// Обновлена печатная этикетка.
        /// </summary>
        PrintableLabelUpdated,

        /// <summary>
        /// Создан склад.
        /// </summary>
        WarehouseCreated,

        /// <summary>
        /// Обновлён склад.
        /// </summary>
        WarehouseUpdated
    }
}
