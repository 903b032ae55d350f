using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// The bills of the user's apartments in an association; also the body of a payment.
    /// </summary>
    public class Bill
    {
        [JsonProperty(PropertyName = "apartments")]
        public List<BillApartment> Apartments { get; set; }

        [JsonProperty(PropertyName = "total")]
        public double Total { get; set; }

        [JsonProperty(PropertyName = "pendingPaymentsMessage")]
        public string PendingPaymentsMessage { get; set; }

        [JsonProperty(PropertyName = "receiptName")]
        public string ReceiptName { get; set; }
    }
}
