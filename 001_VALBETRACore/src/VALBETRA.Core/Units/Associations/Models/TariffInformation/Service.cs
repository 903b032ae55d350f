/*
 * A tariff's service as read from JSON: the service itself, the company providing it, and its
 * price in a ServiceUnit.
 */
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.TariffInformation
{
    /// <summary>
    /// A service of a tariff, with the company that provides it and its price per unit.
    /// </summary>
    public class Service
    {
        [JsonProperty(PropertyName = "serviceId")]
        public string ServiceId { get; set; }

        [JsonProperty(PropertyName = "serviceName")]
        public string ServiceName { get; set; }

        /// <summary>
        /// serviceDescription and description are separate JSON keys, kept in separate properties.
        /// </summary>
        [JsonProperty(PropertyName = "serviceDescription")]
        public string ServiceDescription { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "companyId")]
        public string CompanyId { get; set; }

        [JsonProperty(PropertyName = "companyName")]
        public string CompanyName { get; set; }

        [JsonProperty(PropertyName = "companyLogoLink")]
        public string CompanyLogoLink { get; set; }

        /// <summary>
        /// Price is a double, so sums across services can show floating-point rounding.
        /// </summary>
        [JsonProperty(PropertyName = "price")]
        public double Price { get; set; }

        [JsonProperty(PropertyName = "serviceUnit")]
        public ServiceUnit ServiceUnit { get; set; }
    }
}
