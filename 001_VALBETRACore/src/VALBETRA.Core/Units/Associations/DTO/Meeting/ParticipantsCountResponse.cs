using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Meeting
{
    /// <summary>
    /// Owner counts for a meeting. They are public fields, not properties, and each is filled from
    /// the JSON key named on it.
    /// </summary>
    public class ParticipantsCountResponse
    {
        /// <summary>
        /// Собственник заполнил и подписал бланк очного голосования.
        /// </summary>
        [JsonProperty("invitationSigned")] public int InvitationSigned;

        /// <summary>
        /// Собственник заполнил, но не подписал бланк очного голосования.
        /// </summary>
        [JsonProperty("invitationNotSigned")] public int InvitationNotSigned;

        /// <summary>
        /// Собственник принял участие и подписал бюллетень заочного голосования.
        /// </summary>
        [JsonProperty("votingListSigned")] public int VotingListSigned;

        /// <summary>
        /// Собственник принял участие, но не подписал бюллетень заочного голосования.
        /// </summary>
        [JsonProperty("votingListNotSigned")] public int VotingListNotSigned;

        /// <summary>
        /// Собственники, проголосовавшие заочно.
        /// </summary>
        [JsonProperty("offline")] public int Offline;

        /// <summary>
        /// Собственники, проголосовавшие очно.
        /// </summary>
        [JsonProperty("online")] public int Online;
        
        /// <summary>
        /// Зарегистрированные собственники.
        /// </summary>
        [JsonProperty("registered")] public int Registered;
        
        /// <summary>
        /// Незарегистрированные собственники.
        /// </summary>
        [JsonProperty("notRegistered")] public int NotRegistered;
        
        /// <summary>
        /// Собственники, проходящие регистрацию. Учитывать не будем.
        /// </summary>
        [JsonProperty("registration")] public int Registration;
    }
}
