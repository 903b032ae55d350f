using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    /// <summary>
    /// Wraps a conversation page together with the index it was requested from.
    /// </summary>
    public class ConversationPageableResponse
    {
        [JsonProperty(PropertyName = "page")]
        public ConversationPage Page;

        // Идентификатор последней группы (беседы) относительно которой была запрошена новая страница
        [JsonProperty(PropertyName = "lastGroupIndex")]
        public int LastGroupIndex;
    }
}
