using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// The debt of one flow item (a service) inside a utility type.
    /// </summary>
    public class BillFlowItemDetail
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }

        [JsonProperty(PropertyName = "paymentSystems")]
        public List<PaymentSystemType> PaymentSystems { get; set; }
    }
}
