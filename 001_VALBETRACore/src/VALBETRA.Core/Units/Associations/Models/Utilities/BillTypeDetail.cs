/*
 * Holds one utility type's debt inside a BillApartment's TypeDetails, as read from JSON. Its
 * FlowItemDetails hold BillFlowItemDetail entries, each with its own amount and payment systems.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// The debt of one utility type, split into flow items where the association has several.
    /// </summary>
    public class BillTypeDetail
    {
        [JsonProperty(PropertyName = "type")]
        public UtilityType Type { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// A double; nothing here checks that it equals the sum of the flow items' amounts.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }

        [JsonProperty(PropertyName = "countersPresent")]
        public bool CountersPresent { get; set; }

        [JsonProperty(PropertyName = "paymentSystems")]
        public List<PaymentSystemType> PaymentSystems { get; set; }

        /// <summary>
        /// Null when the key is absent, so read it with a null check.
        /// </summary>
        [JsonProperty(PropertyName = "flowItemDetails")]
        public List<BillFlowItemDetail> FlowItemDetails { get; set; }
    }
}
