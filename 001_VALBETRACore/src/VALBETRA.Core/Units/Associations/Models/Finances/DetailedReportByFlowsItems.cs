/*
 * One entry of a detailed report by flow items, as read from JSON. It carries id, amount, date,
 * title, description, transaction type and payment direction, two flags for the detail views, and
 * the per-apartment breakdown.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Payments;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class DetailedReportByFlowsItems
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }

        /// <summary>
        /// The JSON key "date" is bound to a property named DateTime, which shadows the type name
        /// inside this class.
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public DateTime DateTime { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "type")]
        public TransactionType TransactionType { get; set; }

        [JsonProperty(PropertyName = "direction")]
        public PaymentDirection PaymentDirection { get; set; }

        /// <summary>
        /// DetailsAvailable and DetailsByTaxSalaryAvailable are separate flags, read as sent.
        /// </summary>
        [JsonProperty(PropertyName = "detailsAvailable")]
        public bool DetailsAvailable { get; set; }

        [JsonProperty(PropertyName = "detailsByTaxSalaryAvailable")]
        public bool DetailsByTaxSalaryAvailable { get; set; }

        [JsonProperty(PropertyName = "apartments")]
        public List<DetailedReportByFlowsItemsApartment> ApartmentsDetails { get; set; }
    }
}
