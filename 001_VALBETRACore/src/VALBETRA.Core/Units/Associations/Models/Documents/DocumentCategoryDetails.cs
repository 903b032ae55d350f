/*
 * Id, name and parent id of a document category.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Documents
{
    public class DocumentCategoryDetails
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// ParentId links the category to its parent by id.
        /// </summary>
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
    }
}
