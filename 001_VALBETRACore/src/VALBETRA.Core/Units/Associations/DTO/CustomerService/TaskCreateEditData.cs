/*
 * Request body for creating or editing a customer-service task. It holds the location ids,
 * category, text, priority and attached files, and CreateTask and EditTask send it.
 * TaskCreateEditAdminData extends it.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Publications.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.CustomerService
{
    public class TaskCreateEditData
    {
        [JsonProperty(PropertyName = "apartmentId")]
        public string ApartmentId { get; set; }

        [JsonProperty(PropertyName = "associationId")]
        public string AssociationId { get; set; }

        [JsonProperty(PropertyName = "buildingId")]
        public string BuildingId { get; set; }

        [JsonProperty(PropertyName = "categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(PropertyName = "priority")]
        public CustomerTaskPriority Priority { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public List<PublicationFile> Attachments { get; set; }
    }
}
