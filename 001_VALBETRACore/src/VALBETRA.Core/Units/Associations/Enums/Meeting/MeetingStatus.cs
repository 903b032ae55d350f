using VALBETRA.Core.Units.Network.JsonConverters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Enums.Meeting
{
    /// <summary>
    /// Numbers follow declaration order, from INVITATION_SIGNING at 0 to FINISHED at 4.
    /// </summary>
    [JsonConverter(typeof(DefaultUnknownEnumConvert))]
    public enum MeetingStatus
    {
        /// <summary>
        /// Загрузка приглашения
        /// </summary>
        INVITATION_SIGNING,

        /// <summary>
        /// Регистрация участников и оффлайн(без системы) голосование
        /// </summary>
        IN_PROGRESS,

        /// <summary>
        /// Загрузка списка голосованя
        /// </summary>
        VOTING_LIST_SIGNING,

        /// <summary>
        /// This is a member separate from FINISHED, so a comparison against FINISHED alone does not
        /// match it.
        /// </summary>
        FINISHED_NO_VOTING,

        FINISHED,
    }
}
