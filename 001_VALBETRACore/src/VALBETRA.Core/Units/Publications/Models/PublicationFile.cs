/*
 * One attachment of a publication or variant: link, name, main flag, document type, size and
 * optional dimensions, mapped to JSON.
 */
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Models
{
    public class PublicationFile
    {
        /// <summary>
        /// Leaves every member at its default so that a deserializer can create the object and then
        /// fill it.
        /// </summary>
        public PublicationFile()
        {
        }

        /// <summary>
        /// Size defaults to 0 and both dimensions to null when they are omitted.
        /// OpenPublicationFilesInformation treats DocumentType IMG as a photo and puts main photos
        /// first.
        /// </summary>
        public PublicationFile(string link,
                               string fileName,
                               bool main,
                               DocumentType documentType,
                               long size = 0L,
                               double? height = null,
                               double? width = null)
        {
            Link = link;
            Name = fileName;
            Main = main;
            DocumentType = documentType;
            Size = size;
            Height = height;
            Width = width;
        }

        [JsonProperty(PropertyName = "fileName")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "main")]
        public bool Main { get; set; }

        [JsonProperty(PropertyName = "link")]
        public string Link { get; set; }

        [JsonProperty(PropertyName = "documentType")]
        public DocumentType DocumentType { get; set; }

        [JsonProperty(PropertyName = "size")]
        public long Size { get; set; }

        /// <summary>
        /// Nullable, so a missing dimension stays null rather than becoming 0.
        /// </summary>
        [JsonProperty(PropertyName = "height")]
        public double? Height { get; set; }

        [JsonProperty(PropertyName = "width")]
        public double? Width { get; set; }
    }
}
