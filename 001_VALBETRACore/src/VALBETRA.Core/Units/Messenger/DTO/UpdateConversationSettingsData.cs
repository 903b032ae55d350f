/*
 * Request body for changing a conversation's logo link, name or admin.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class UpdateConversationSettingsData
    {
        public UpdateConversationSettingsData()
        {
        }

        /// <summary>
        /// The groupId argument is stored in ConversationId. The constructor leaves AdminUserId
        /// null.
        /// </summary>
        public UpdateConversationSettingsData(string logoLink, string name, string groupId)
        {
            LogoLink = logoLink;
            Name = name;
            ConversationId = groupId;
        }

        /// <summary>
        /// The logo is sent as a link here, not as a file id.
        /// </summary>
        [JsonProperty(PropertyName = "logoLink")]
        public string LogoLink;

        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "groupId")]
        public string ConversationId;

        /// <summary>
        /// Serialized even when null, since there is no setting that skips null values.
        /// </summary>
        [JsonProperty(PropertyName = "adminUserId")]
        public string AdminUserId;
    }
}
