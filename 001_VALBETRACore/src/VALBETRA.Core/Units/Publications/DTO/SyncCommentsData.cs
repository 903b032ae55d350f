/*
 * JSON body for the comment sync call, which holds only the publication id. Paging goes in the
 * URL.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class SyncCommentsData
    {
        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }

        public SyncCommentsData(string publicationId)
        {
            PublicationId = publicationId;
        }
    }
}
