/*
 * JSON shapes for creating a publication. AddPublicationData carries title, description,
 * attachments, group, type, status, an optional voting type and end date, and a list of
 * AddEditPublicationVariantData entries, each with its own title, description and attachments.
 * ToEditPublicationData reuses part of the same data to build an edit request for an existing
 * publication id.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Publications.Enums;
using Newtonsoft.Json;
using VALBETRA.Core.Units.Publications.Models;
namespace VALBETRA.Core.Units.Publications.DTO
{
    public class AddEditPublicationVariantData
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "attachments")]
        public List<PublicationFile> Attachments { get; set; }
    }

    public class AddPublicationData
    {
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "attachments")]
        public List<PublicationFile> Attachments { get; set; }
        [JsonProperty(PropertyName = "groupId")]
        public string GroupId { get; set; }
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "type")]
        public PublicationsType Type { get; set; }
        [JsonProperty(PropertyName = "variants")]
        public List<AddEditPublicationVariantData> Variants { get; set; }
        [JsonProperty(PropertyName = "status")]
        public PublicationStatus Status { get; set; }
        /// <summary>
        /// VotingType and EndDate are nullable and stay null unless they are set.
        /// </summary>
        [JsonProperty(PropertyName = "votingType")]
        public VotingType? VotingType { get; set; }
        [JsonProperty(PropertyName = "endDate")]
        public long? EndDate { get; set; }

        /// <summary>
        /// Copies only the id, attachments, title and description. Group, type, variants, status,
        /// voting type and end date are not carried over, and the Attachments list is shared by
        /// reference rather than copied.
        /// </summary>
        public EditPublicationData ToEditPublicationData(string publicationId)
        {
            return new EditPublicationData
            {
                Id = publicationId,
                Attachments = Attachments,
                Title = Title,
                Description = Description,
            };
        }
    }
}
