using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// The page request that a server page answers.
    /// </summary>
    public class Pageable
    {
        [JsonProperty(PropertyName = "pageNumber")]
        public int PageNumber;

        [JsonProperty(PropertyName = "pageSize")]
        public int PageSize;

        [JsonProperty(PropertyName = "offset")]
        public long Offset;
    }
}
