/*
 * JSON shape of one publication as exchanged through Newtonsoft.Json, implementing
 * IPublicationData. AuthorInformation copies its author fields, and
 * OpenPublicationFilesInformation splits its attachments into documents and photos. Poll data is
 * held in Variants, Verdict, AnswersData and VotingType. Each member maps to the key named in its
 * attribute.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.Interfaces;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class Publication : IPublicationData
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "type")]
        public PublicationsType Type { get; set; }

        /// <summary>
        /// Kept as the raw 64-bit value from "creationDate"; nothing here converts it to a date
        /// type.
        /// </summary>
        [JsonProperty(PropertyName = "creationDate")]
        public long CreationDate { get; set; }

        /// <summary>
        /// The C# name differs from the JSON key "authorShortName". Serialization goes by the key,
        /// so renaming the property keeps the mapping, but changing the key breaks it.
        /// </summary>
        [JsonProperty(PropertyName = "authorShortName")]
        public string AuthorName { get; set; }

        [JsonProperty(PropertyName = "authorLine2")]
        public string AuthorLine2 { get; set; }

        [JsonProperty(PropertyName = "authorAvatarLink")]
        public string AuthorAvatarLink { get; set; }

        [JsonProperty(PropertyName = "authorId")]
        public string AuthorId { get; set; }

        [JsonProperty(PropertyName = "groupId")]
        public string GroupId { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "descriptionHtml")]
        public string DescriptionHtml { get; set; }

        /// <summary>
        /// Plain counters taken as-is from the payload; PublicationRate and PublicationViews carry
        /// the same kinds of counts under their own keys.
        /// </summary>
        [JsonProperty(PropertyName = "likeCount")]
        public int LikeCount { get; set; }

        [JsonProperty(PropertyName = "dislikeCount")]
        public int DislikeCount { get; set; }

        [JsonProperty(PropertyName = "viewsCount")]
        public int ViewsCount { get; set; }

        [JsonProperty(PropertyName = "commentsCount")]
        public int CommentsCount { get; set; }

        [JsonProperty(PropertyName = "commentsEnabled")]
        public bool CommentsEnabled { get; set; }

        [JsonProperty(PropertyName = "status")]
        public PublicationStatus Status { get; set; }

        /// <summary>
        /// Can be null when the key is missing; OpenPublicationFilesInformation accepts null or
        /// empty and then builds no lists.
        /// </summary>
        [JsonProperty(PropertyName = "attachments")]
        public List<PublicationFile> Attachments { get; set; }

        [JsonProperty(PropertyName = "lastUpdated")]
        public long LastUpdated { get; set; }

        [JsonProperty(PropertyName = "endDate")]
        public long EndDate { get; set; }

        /// <summary>
        /// This is a public field, not a property. Newtonsoft.Json still maps it, and null stands
        /// for a missing or null value.
        /// </summary>
        [JsonProperty(PropertyName = "bySquare")]
        public bool? BySquare;

        [JsonProperty(PropertyName = "variants")]
        public List<Variant> Variants { get; set; }

        [JsonProperty(PropertyName = "groupName")]
        public string GroupName { get; set; }

        [JsonProperty(PropertyName = "verdict")]
        public Verdict Verdict { get; set; }

        [JsonProperty(PropertyName = "publicationAnswers")]
        public PublicationAnswersData AnswersData { get; set; }

        /// <summary>
        /// Nullable, so a publication without a voting type reads as null instead of the enum's
        /// default member.
        /// </summary>
        [JsonProperty(PropertyName = "votingType")]
        public VotingType? VotingType { get; set; }
    }
}
