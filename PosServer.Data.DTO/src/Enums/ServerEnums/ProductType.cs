using System.Text.Json.Serialization;

namespace PosServer.Data.DTO.Enums.ServerEnums
{
    /// <summary>
    /// Тип товара.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ProductType
    {
        /// <summary>
        /// Комплектующие покупные.
        /// </summary>
        Goods,

        /// <summary>
        /// Блюда.
        /// </summary>
        Dish,
        
        /// <summary>
        /// Полуфабрикат.
        /// </summary>
        Prepared
    }
}
