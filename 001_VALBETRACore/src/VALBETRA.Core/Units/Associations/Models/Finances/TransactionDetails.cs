/*
 * Details of one transaction: company name, date and the documents behind it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class TransactionDetails
    {
        [JsonProperty("companyName")]
        public string CompanyName { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Each document carries its own total and item lines.
        /// </summary>
        [JsonProperty("documents")]
        public List<TransactionDocument> Documents { get; set; }
    }
}
