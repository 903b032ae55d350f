using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// What a payment paid within one utility type, by flow item.
    /// </summary>
    public class BillDetails
    {
        [JsonProperty(PropertyName = "flowItems")]
        public List<BillFlowItemDetail> FlowItems { get; set; }
    }
}
