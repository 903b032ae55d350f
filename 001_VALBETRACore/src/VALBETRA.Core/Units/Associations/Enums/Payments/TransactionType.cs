using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums.Payments
{
    /// <summary>
    /// COUNTERPARTY is 0 and is the default. OTHER is last at 5.
    /// </summary>
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum TransactionType
    {
        /// <summary>
        /// Контрагенты
        /// </summary>
        COUNTERPARTY,

        /// <summary>
        /// Иные контрагенты
        /// </summary>
        OTHER_COUNTERPARTY,

        /// <summary>
        /// Техническое обслуживание (Сантехника, электрик, офис менеджер(бухгалтер) здания)
        /// </summary>
        MAINTENANCE,

        /// <summary>
        /// Сотрудники
        /// </summary>
        EMPLOYEE,

        /// <summary>
        /// Зарплата со статьями расходов
        /// </summary>
        SALARY,

        /// <summary>
        /// прочее
        /// </summary>
        OTHER
    }
}
