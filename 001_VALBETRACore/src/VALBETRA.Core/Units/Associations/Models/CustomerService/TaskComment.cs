/*
 * Represents one history entry on a task: author, comment text, creation and edit times, whether
 * it can be edited, and an optional status.
 */
using System;
using Newtonsoft.Json;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
	public class TaskComment
	{
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "author")]
        public AuthorData AuthorInformation { get; set; }
        [JsonProperty(PropertyName = "comment")]
        public string StatusComment { get; set; }
        [JsonProperty(PropertyName = "created")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty(PropertyName = "editable")]
        public bool CanEdit { get; set; }
        /// <summary>
        /// UpdatedAt is a plain DateTime read from the key edited, so a missing value reads as
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "edited")]
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// Nullable, so an entry whose payload has no status keeps null here.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public CustomerTaskStatus? Status { get; set; }
    }
}
