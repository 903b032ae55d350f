/*
 * Request body naming a publication and one of its variants, optionally with apartment ids;
 * Newtonsoft.Json writes the three properties under the keys apartmentIds, publicationId and
 * publicationVariantId.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace VALBETRA.Core.Units.Publications.DTO
{
    public class ActionPublicationData
    {
        [JsonProperty(PropertyName = "apartmentIds")]
        public List<string> ApartmentIds { get; set; }
        [JsonProperty(PropertyName = "publicationId")]
        public string PublicationId { get; set; }
        [JsonProperty(PropertyName = "publicationVariantId")]
        public string PublicationVariantId { get; set; }

        public ActionPublicationData(List<string> apartmentIds, string publicationId, string publicationVariantId)
        {
            ApartmentIds = apartmentIds;
            PublicationId = publicationId;
            PublicationVariantId = publicationVariantId;
        }

        /// <summary>
        /// Sets only the publication and variant ids and leaves ApartmentIds null.
        /// </summary>
        public ActionPublicationData(string publicationId, string publicationVariantId)
        {
            PublicationId = publicationId;
            PublicationVariantId = publicationVariantId;
        }
    }
}
