using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// Whether a paper receipt is printed for an apartment.
    /// </summary>
    public class ApartmentPrintPaperReceipt
    {
        [JsonProperty(PropertyName = "apartmentId")]
        public string ApartmentId { get; set; }

        [JsonProperty(PropertyName = "printPaperReceipt")]
        public bool PrintPaperReceipt { get; set; }

        [JsonProperty(PropertyName = "receiptName")]
        public string ReceiptName { get; set; }
    }
}
