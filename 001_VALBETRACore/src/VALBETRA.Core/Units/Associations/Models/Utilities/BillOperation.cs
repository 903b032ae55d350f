using VALBETRA.Core.Units.Associations.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// An accrual, payment, refund or adjustment on an apartment's account.
    /// </summary>
    public class BillOperation
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "type")]
        public RentOperationType Type { get; set; }

        [JsonProperty(PropertyName = "detailsAvailable")]
        public bool DetailsAvailable { get; set; }
    }
}
