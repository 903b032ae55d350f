/*
 * One contact entry in the info desk: a typed value.
 */
using System;
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.InfoDesk
{
    public class InfoDeskContact
    {
        [JsonProperty(PropertyName = "type")]
        public InfoDeskType Type { get; set; }

        /// <summary>
        /// Value is kept as a plain string whatever the type.
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }
}
