/*
 * A Variant extended with the ids of its publication and of the variant itself, for JSON exchange.
 */
using Newtonsoft.Json;

using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Units.Publications.DTO
{
    public class PublicationVariantData : Variant
    {
        /// <summary>
        /// Parameterless constructor so the class can be created empty and then filled.
        /// </summary>
        public PublicationVariantData () { }
        
        /// <summary>
        /// Copies the Variant fields and sets both Id and VariantId to variant.Id.
        /// </summary>
        public PublicationVariantData (string publicationId, Variant variant)
        {
            PublicationId = publicationId;
            VariantId = variant.Id;
            Id = variant.Id;
            VariantId = variant.Id;
            Title = variant.Title;
            Description = variant.Description;
            Attachments = variant.Attachments;
        }

        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }

        [JsonProperty(PropertyName = "variantId")]
        public string VariantId { get; set;}
    }
}
