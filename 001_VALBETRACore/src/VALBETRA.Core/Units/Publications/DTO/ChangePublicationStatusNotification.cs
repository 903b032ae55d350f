/*
 * JSON notification that pairs a publication id with its new PublicationStatus.
 */
using Newtonsoft.Json;

using VALBETRA.Core.Units.Publications.Enums;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class ChangePublicationStatusNotification
    {
        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public PublicationStatus Status { get; set; }
    }
}
