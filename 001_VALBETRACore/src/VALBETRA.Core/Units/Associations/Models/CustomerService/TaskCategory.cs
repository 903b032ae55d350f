/*
 * Defines two shapes of task category read from JSON. TaskCategory is identified by id and carries
 * its access types, while TaskCategoryWithHash is identified by hash.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class TaskCategory
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "workType")]
        public CustomerTaskType Type { get; set; }
        /// <summary>
        /// Accessibility holds the list read from the key types. It is null, not empty, when that
        /// key is missing.
        /// </summary>
        [JsonProperty(PropertyName = "types")]
        public List<CustomerTaskCategoryType> Accessibility { get; set; }
    }

    /// <summary>
    /// Shares name and work type with TaskCategory but carries a hash instead of an id and has no
    /// access list.
    /// </summary>
    public class TaskCategoryWithHash
    {
        [JsonProperty(PropertyName = "hash")]
        public string Hash { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "workType")]
        public CustomerTaskType Type { get; set; }
    }
}
