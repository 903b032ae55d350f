using System.Text.Json.Serialization;
using VALBETRA.Core.Units.Network.JsonConverters;

namespace VALBETRA.Core.Units.Associations.Enums.CustomerService
{
    /// <summary>
    /// Цель и кому отоборражается задача
    /// </summary>
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum CustomerTaskCategoryType
    {
        /// <summary>
        /// Задача по квартире конкретного пользователя
        /// </summary>
        APARTMENT,
        /// <summary>
        /// Задача по квартирам
        /// </summary>
        COMMON,
        /// <summary>
        /// Внутриние задачи (видно только администраторам)
        /// </summary>
        INTERNAL,
        /// <summary>
        /// Задача по дому
        /// </summary>
        COMMON_BUILDING
    }
}
