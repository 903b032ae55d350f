/*
 * JSON body for editing a publication: its id, title, description and attachment list.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class EditPublicationData
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public List<PublicationFile> Attachments { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
    }
}
