using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// Whether paper receipts are printed for all the user's apartments in an association.
    /// </summary>
    public class AssociationPrintPaperReceipt
    {
        [JsonProperty(PropertyName = "associationId")]
        public string AssociationId { get; set; }

        [JsonProperty(PropertyName = "printPaperReceipt")]
        public bool PrintPaperReceipt { get; set; }
    }
}
