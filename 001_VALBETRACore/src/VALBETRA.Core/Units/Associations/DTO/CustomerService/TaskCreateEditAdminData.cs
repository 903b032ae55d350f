/*
 * Admin form of the task body, which adds a responsible user and an internal-only flag to the base
 * fields.
 */
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.CustomerService
{
    public class TaskCreateEditAdminData : TaskCreateEditData
    {
        [JsonProperty(PropertyName = "responsible")]
        public TaskResponsibleUser Responsible { get; set; }
        
        
        [JsonProperty(PropertyName = "internal")]
        public bool Internal { get; set; }
    }
}
