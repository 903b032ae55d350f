/*
 * JSON variant with a description, a list of file ids, an id and a title.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class Variants
    {
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "fileIds")]
        public List<string> FileIds { get; set; }

        /// <summary>
        /// The JSON key "id" is read into VariantsId.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string VariantsId { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
    }
}
