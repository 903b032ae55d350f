/*
 * Answer tallies that also carry the id of the publication they belong to.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class AnswerOnPublicationNotification : PublicationAnswersData
    {
        /// <summary>
        /// A public field; Newtonsoft.Json still maps it to "publicationId".
        /// </summary>
        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId;
    }
}
