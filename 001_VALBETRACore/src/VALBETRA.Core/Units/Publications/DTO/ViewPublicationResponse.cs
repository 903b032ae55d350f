/*
 * JSON response carrying a publication's viewsCount in a public field.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class ViewPublicationResponse
    {
        [JsonProperty(PropertyName = "viewsCount")]
        public int ViewsCount;
    }
}
