/*
 * A transaction document with its name, total and item lines.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Finances
{
    public class TransactionDocument
    {
        [JsonProperty("documentName")]
        public string DocumentName { get; set; }

        [JsonProperty("total")]
        public double Total { get; set; }

        [JsonProperty("items")]
        public List<TransactionDocumentItem> Items { get; set; }
    }
}
