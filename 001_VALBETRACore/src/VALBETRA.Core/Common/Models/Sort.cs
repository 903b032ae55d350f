/*
 * Json.NET model that maps the "sorted" and "unsorted" flags of a sort descriptor.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Common.Models
{
    public class Sort
    {
        [JsonProperty(PropertyName = "sorted")]
        public bool Sorted;
        
        [JsonProperty(PropertyName = "unsorted")]
        public bool Unsorted;
    }
}
