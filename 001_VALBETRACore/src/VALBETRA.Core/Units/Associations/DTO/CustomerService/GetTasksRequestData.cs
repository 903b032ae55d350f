/*
 * Filter body for a task query, made up of category hashes, statuses, and whether to return only
 * the user's own tasks. The constructor sets all three.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.CustomerService
{
    public class GetTasksRequestData
    {
        public GetTasksRequestData(List<string> categories, List<CustomerTaskStatus> statuses, bool ownOnly)
        {
            Categories = categories;
            Statuses = statuses;
            OwnOnly = ownOnly;
        }

        [JsonProperty(PropertyName = "ownOnly")]
        public bool OwnOnly { get; set; }
        
        [JsonProperty(PropertyName = "statuses")]
        public List<CustomerTaskStatus> Statuses { get; set; }
        
        /// <summary>
        /// The JSON name is categoryHashes, so the strings are sent as hashes and not as category
        /// ids.
        /// </summary>
        [JsonProperty(PropertyName = "categoryHashes")]
        public List<string> Categories { get; set; }
    }
}
