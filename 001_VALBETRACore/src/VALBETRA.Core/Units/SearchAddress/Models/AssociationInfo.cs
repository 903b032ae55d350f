/*
 * Holds one community entry read from JSON. Newtonsoft.Json binds each property to the key named
 * in its attribute, so renaming a C# property leaves the wire format unchanged, but editing an
 * attribute string changes it.
 */
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.Models
{
    public class AssociationInfo
    {

        [JsonProperty("associationAddress")]
        public string AssociationAddress { get; set; } //Адрес объекта сообщества
        [JsonProperty("associationId")]
        public string AssociationId { get; set; } //Уникальный идентификатор сообщества
        [JsonProperty("associationName")]
        public string AssociationName { get; set; } //Название сообщества
        [JsonProperty("associationType")]
        public AssociationsType AssociationType { get; set; } //Назначение сообщества
        /// <summary>
        /// The JSON key is associationLogoLink while the property is AssociationLogo; only the
        /// attribute ties them together.
        /// </summary>
        [JsonProperty("associationLogoLink")]
        public string AssociationLogo { get; set; } //Логотип (маленькую картинку)
    }
}
