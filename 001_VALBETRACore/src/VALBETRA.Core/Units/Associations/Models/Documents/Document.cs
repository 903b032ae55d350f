/*
 * Describes a document from JSON: its ids, name, type and date. It also holds three members with
 * no JsonProperty attribute, for local path, private URL and share behaviour.
 */
using System;
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Documents
{
    public class Document
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// FileId is separate from the document's own Id.
        /// </summary>
        [JsonProperty(PropertyName = "fileId")]
        public string FileId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "type")]
        public DocumentType Type { get; set; }

        [JsonProperty(PropertyName = "documentDate")]
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// This member and the two below have no renamed key, so Newtonsoft binds them under their
        /// C# names.
        /// </summary>
        public string LocalPath { get; set; }

        public string PrivateFileUrl { get; set; }

        public bool ForceDownloadOnShare { get; set; }
    }
}
