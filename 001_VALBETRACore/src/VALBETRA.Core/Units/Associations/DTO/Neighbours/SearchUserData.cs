/*
 * Wraps a search string sent under the JSON key "keyWord"; calling the constructor without an
 * argument leaves it null.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Neighbours
{
    public class SearchUserData
    {
        [JsonProperty(PropertyName = "keyWord")]
        public string Query;

        public SearchUserData(string query = null)
        {
            this.Query = query;
        }
    }
}
