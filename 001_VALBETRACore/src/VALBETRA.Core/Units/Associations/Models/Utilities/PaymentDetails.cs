using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// The details of a payment or a refund: its comment and what it paid.
    /// </summary>
    public class PaymentDetails
    {
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [JsonProperty(PropertyName = "billDetails")]
        public List<BillDetails> BillDetailModels { get; set; }

        /// <summary>
        /// The operation's type, set from the operation that was opened.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public RentOperationType Type { get; set; }
    }
}
