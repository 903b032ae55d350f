/*
 * Body of the association search POSTs, carrying the typed text as query.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.DTO
{
    public class AssociationSearchData
    {
        [JsonProperty("query")]
        public string Query { get; set; }
    }
}
