/*
 * Holds a comment together with an optional new task status, bound to JSON by Newtonsoft.
 */
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class CommentStatusData
    {
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// The status is nullable and starts as null, so a payload without a status leaves it null.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public CustomerTaskStatus? Status { get; set; } = null;
    }
}
