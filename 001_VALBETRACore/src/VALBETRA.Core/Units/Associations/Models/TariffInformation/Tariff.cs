using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.TariffInformation
{
    /// <summary>
    /// An apartment's tariff: its services and the total price per month.
    /// </summary>
    public class Tariff
    {
        [JsonProperty(PropertyName = "tariffPricePerApartment")]
        public double TariffPricePerApartment { get; set; }

        [JsonProperty(PropertyName = "services")]
        public List<Service> Services { get; set; }
    }
}
