/*
 * Describes one recorded reading for a period: who set it, whether it was charged, and the values
 * keyed by integer.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Counters
{
    public class IndicationInfo
    {
        [JsonProperty("period")]
        public DateTime Period { get; set; }
        [JsonProperty("charged")]
        public bool Charged { get; set; }
        [JsonProperty("setByManager")]
        public bool SetByManager { get; set; }
        [JsonProperty("authorType")]
        public CounterIndicationAuthorType AuthorType { get; set; }
        [JsonProperty("author")]
        public IdNameObject Author { get; set; }
        /// <summary>
        /// JSON object keys are strings, so Newtonsoft.Json converts each key to int while
        /// deserializing. A non-numeric key makes deserialization throw.
        /// </summary>
        [JsonProperty("indication")]
        public Dictionary<int, IndicationValue> Indications { get; set; }
    }
}
