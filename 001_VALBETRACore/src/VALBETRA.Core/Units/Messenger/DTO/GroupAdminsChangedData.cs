/*
 * Server notice that a group's admin set changed: the main admin plus the full admin list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
    public class GroupAdminsChangedData
    {
        [JsonProperty(PropertyName = "groupId")]
        public string GroupId { get; set; }

        [JsonProperty(PropertyName = "mainAdmin")]
        public Admin MainAdmin { get; set; }

        [JsonProperty(PropertyName = "admins")]
        public List<Admin> Admins { get; set; }
    }

    /// <summary>
    /// An admin entry holds only the user id.
    /// </summary>
    public class Admin
    {
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }
    }
}
