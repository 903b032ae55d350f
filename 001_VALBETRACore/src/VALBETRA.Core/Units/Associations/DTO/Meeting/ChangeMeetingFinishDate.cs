/*
 * Wraps one DateTime that Newtonsoft.Json writes and reads under the key "date".
 */
using Newtonsoft.Json;
using System;

namespace VALBETRA.Core.Units.Associations.DTO.Meeting
{
    public class ChangeMeetingFinishDate
    {
        [JsonProperty(PropertyName = "date")]
        public DateTime Date;
    }
}
