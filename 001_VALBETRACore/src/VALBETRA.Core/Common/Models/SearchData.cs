/*
 * JSON body for a name search, serialised as "name" and "activeOnly", where the active-only filter
 * defaults to true.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Common.Models
{
    public class SearchData
    {
        [JsonProperty(PropertyName = "name")]
        public string Name;
        
        [JsonProperty(PropertyName = "activeOnly")]
        public bool ActiveOnly = true;

        public SearchData(string name)
        {
            Name = name;
        }
    }
}
