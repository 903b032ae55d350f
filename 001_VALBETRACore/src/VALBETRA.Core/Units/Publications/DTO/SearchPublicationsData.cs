/*
 * JSON body for a publication search, filtering by a list of group ids and a list of publication
 * types.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using VALBETRA.Core.Units.Publications.Enums;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class SearchPublicationsData
    {
        public SearchPublicationsData(List<string> groupIds, List<PublicationsType> types)
        {
            GroupIds = groupIds;
            Types = types;
        }

        /// <summary>
        /// The positional argument of JsonProperty sets the same JSON name as PropertyName does.
        /// </summary>
        [JsonProperty("groupIds")]
        public List<string> GroupIds { get; set; }

        [JsonProperty("types")]
        public List<PublicationsType> Types { get; set; }
    }
}
