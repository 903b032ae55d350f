/*
 * A transaction broken down for tax and salary, with analytics text, a comment, date, total and
 * named amounts.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class TransactionDetailsByTaxSalary
    {
        [JsonProperty("analytics")]
        public string Analytics { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Total is read as sent; it is not summed from Details.
        /// </summary>
        [JsonProperty("total")]
        public double Total { get; set; }

        [JsonProperty("details")]
        public List<TransactionDetailsByTaxSalaryDetails> Details { get; set; }
    }
}
