/*
 * A node in a document category tree. Each node holds its details and a list of child nodes of the
 * same type.
 */
using System.Collections.Generic;
using VALBETRA.Core.Helpers;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Documents
{
    public class DocumentCategory
    {
        [JsonProperty("category")]
        public DocumentCategoryDetails Category { get; set; }

        [JsonProperty("categories")]
        public List<DocumentCategory> Categories { get; set; }

        /// <summary>
        /// Both counts are read from JSON as sent; neither is computed from Categories.
        /// </summary>
        [JsonProperty("itemsCount")]
        public int ItemsCount { get; set; }

        [JsonProperty("categoriesCount")]
        public int CategoriesCount { get; set; }
    }
}
