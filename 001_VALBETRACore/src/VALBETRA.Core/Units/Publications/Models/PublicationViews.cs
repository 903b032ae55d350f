/*
 * Views count for one publication; PublicationViewService fills it from the API response and
 * passes it to the notification hub.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class PublicationViews
    {
        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }

        [JsonProperty(PropertyName = "viewsCount")]
        public int ViewsCount { get; set; }
    }
}
