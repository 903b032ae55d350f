using System.Collections.Generic;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// One apartment's bill: its debts by utility type and whether a paper receipt is printed.
    /// </summary>
    public class BillApartment : MvxNotifyPropertyChanged
    {
        private bool _printPaperReceipt;
        private bool _enabled = true;

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "pan")]
        public string Pan { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }

        [JsonProperty(PropertyName = "pendingPaymentsMessage")]
        public string PendingPaymentsMessage { get; set; }

        [JsonProperty(PropertyName = "typeDetails")]
        public List<BillTypeDetail> TypeDetails { get; set; }

        [JsonProperty(PropertyName = "printPaperReceipt")]
        public bool PrintPaperReceipt
        {
            get => _printPaperReceipt;
            set => SetProperty(ref _printPaperReceipt, value);
        }

        /// <summary>
        /// False while a change of the paper receipt is being sent.
        /// </summary>
        [JsonIgnore]
        public bool Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value);
        }
    }
}
