/*
 * Summarizes a customer-service task: its category, content in plain and HTML form, priority,
 * status, subscription state, author, comment count and cancel reason.
 */
using Newtonsoft.Json;
using System;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class SimpleTask
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "categoryName")]
        public string CategoryName { get; set; }
        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }
        [JsonProperty(PropertyName = "contentHtml")]
        public string ContentHtml { get; set; }
        [JsonProperty(PropertyName = "priority")]
        public CustomerTaskPriority Priority { get; set; }
        [JsonProperty(PropertyName = "status")]
        public CustomerTaskStatus Status { get; set; }
        /// <summary>
        /// Several properties take a JSON key unlike their name: categoryWorkType feeds Type,
        /// created feeds CreatedAt, author feeds AuthorInformation and historyCount feeds
        /// CommentsCount. Keep these keys when renaming the properties.
        /// </summary>
        [JsonProperty(PropertyName = "categoryWorkType")]
        public CustomerTaskType Type { get; set; }
        [JsonProperty(PropertyName = "created")]
        public DateTime CreatedAt { get; set; }
        /// <summary>
        /// Subscribed, Subscribable and SubscribersCount are separate values from the payload.
        /// Nothing here keeps the count in step with Subscribed.
        /// </summary>
        [JsonProperty(PropertyName = "subscribed")]
        public bool Subscribed { get; set; }
        [JsonProperty(PropertyName = "subscribable")]
        public bool Subscribable { get; set; }
        [JsonProperty(PropertyName = "subscribersCount")]
        public int SubscribersCount { get; set; }
        [JsonProperty(PropertyName = "author")]
        public AuthorData AuthorInformation { get; set; }
        [JsonProperty(PropertyName = "historyCount")]
        public int CommentsCount { get; set; }
        [JsonProperty(PropertyName = "cancelReason")]
        public string CancelReason { get; set; }
    }
}
