/*
 * Extends SimpleTask with the full detail of a customer task as read from JSON. This includes the
 * apartment and building references, association id, attachments, category data, permission flags,
 * an internal flag and the responsible user.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class FullTask : SimpleTask
    {
        [JsonProperty(PropertyName = "apartment")]
        public FullTaskPropertyData Apartment { get; set; }

        [JsonProperty(PropertyName = "building")]
        public FullTaskPropertyData Building { get; set; }

        /// <summary>
        /// Together with Apartment and Building, this places the task in its association.
        /// </summary>
        [JsonProperty(PropertyName = "associationId")]
        public string AssociationId { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public List<PublicationFile> Attachments { get; set; }

        [JsonProperty(PropertyName = "categoryId")]
        public string CategoryId { get; set; }

        /// <summary>
        /// This single category type is kept next to the CategoryTypes list; both are read as sent.
        /// </summary>
        [JsonProperty(PropertyName = "categoryType")]
        public CustomerTaskCategoryType CategoryType { get; set; }

        [JsonProperty(PropertyName = "categoryTypes")]
        public List<CustomerTaskCategoryType> CategoryTypes { get; set; }

        /// <summary>
        /// The JSON keys "deletable", "editable" and "commentable" map to CanDelete, CanEdit and
        /// CanProceed. A missing key leaves the flag false.
        /// </summary>
        [JsonProperty(PropertyName = "deletable")]
        public bool CanDelete { get; set; }

        [JsonProperty(PropertyName = "editable")]
        public bool CanEdit { get; set; }

        [JsonProperty(PropertyName = "commentable")]
        public bool CanProceed { get; set; }

        [JsonProperty(PropertyName = "internal")]
        public bool Internal { get; set; }

        [JsonProperty(PropertyName = "responsible")]
        public TaskResponsibleUser ResponsibleUser { get; set; }
    }
}
