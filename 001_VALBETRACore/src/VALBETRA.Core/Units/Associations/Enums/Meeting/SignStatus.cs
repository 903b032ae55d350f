using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums.Meeting
{
    /// <summary>
    /// NOT_SIGNED is 0, so an unset value reads as no file uploaded. The two online states differ
    /// only by admin confirmation, so a check for any online signature must include both.
    /// </summary>
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum SignStatus
    {
        /// <summary>
        /// Файл не загружен
        /// </summary>
        NOT_SIGNED,

        /// <summary>
        /// Россписал оффлайн
        /// </summary>
        SIGNED_OFFLINE,

        /// <summary>
        /// Подписал онлайн введя кодовое слово, подтверждено админом
        /// </summary>
        SIGNED_ONLINE_CHECKED,

        /// <summary>
        /// Подписал онлайн введя кодовое слово, НЕ подтверждено админом
        /// </summary>
        SIGNED_ONLINE_UNCHECKED,
    }
}
