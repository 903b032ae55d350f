using VALBETRA.Core.Units.Network.JsonConverters;

using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.Enums
{
    /// <summary>
    /// REGISTRATION is 0, so an unset value reads as registration not yet passed.
    /// </summary>
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum RegistrationStatus
    {
        /// <summary>
        /// Регистрация пользователя еще не пройдена
        /// </summary>
        REGISTRATION,
        /// <summary>
        /// Пользователь активен
        /// </summary>
        ACTIVE,
        /// <summary>
        /// Пользователь заблокирован
        /// </summary>
        BLOCKED
    }
}
