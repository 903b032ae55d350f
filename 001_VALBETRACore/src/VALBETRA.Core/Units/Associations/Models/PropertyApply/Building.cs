using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.PropertyApply
{
    /// <summary>
    /// A building found on a street, with the association that serves it.
    /// </summary>
    public class Building
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "number")]
        public string Number { get; set; }

        [JsonProperty(PropertyName = "associationName")]
        public string AssociationName { get; set; }

        [JsonProperty(PropertyName = "associationType")]
        public AssociationsType AssociationType { get; set; }
    }
}
