/*
 * Groups a user's notification preferences for JSON exchange: a global switch, a list of enabled
 * notification types, and a nested DoNotDisturb window under the key dnd.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Notifications.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.Models
{
    public class NotificationSettings
    {
        [JsonProperty(PropertyName = "enabledTypes")]
        public List<NotificationSettingsType> EnabledTypes { get; set; }
        
        [JsonProperty(PropertyName = "globalEnabled")]
        public bool GlobalEnabled { get; set; }
        
        [JsonProperty(PropertyName = "dnd")]
        public DoNotDisturb DoNotDisturb { get; set; }
    }
}
