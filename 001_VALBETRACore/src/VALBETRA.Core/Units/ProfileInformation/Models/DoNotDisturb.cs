/*
 * Holds a do-not-disturb window as JSON-mapped data: an on/off flag, start and end times as
 * TimeSpan values, and a zone string. It carries no logic of its own.
 */
using System;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.Models
{
    public class DoNotDisturb
    {
        [JsonProperty(PropertyName = "enabled")]
        public bool Enabled { get; set; }

        [JsonProperty(PropertyName = "from")]
        public TimeSpan From { get; set; }

        [JsonProperty(PropertyName = "to")]
        public TimeSpan To { get; set; }
        
        [JsonProperty(PropertyName = "zone")]
        public string Zone { get; set; }

        /// <summary>
        /// The parameterless constructor lets a JSON deserializer create the object before it fills
        /// the properties.
        /// </summary>
        public DoNotDisturb() {}

        public DoNotDisturb(bool enabled, TimeSpan from, TimeSpan to, string zone)
        {
            Enabled = enabled;
            From    = from;
            To      = to;
            Zone    = zone;
        }
    }
}
