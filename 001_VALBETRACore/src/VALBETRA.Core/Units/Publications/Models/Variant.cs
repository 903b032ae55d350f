/*
 * One option of a publication, mapped from JSON, which can also convert itself into the request
 * data for adding or editing.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Publications.DTO;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class Variant
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public List<PublicationFile> Attachments { get; set; }

        /// <summary>
        /// Copies Title, Description and Attachments but not Id. VariantsService passes the Id
        /// separately when editing and receives it from the server when adding.
        /// </summary>
        public AddEditPublicationVariantData ToAddEditPublicationVariantData()
        {
            return new AddEditPublicationVariantData
            {
                Title = Title,
                Description = Description,
                Attachments = Attachments
            };
        }
    }
}
