using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VALBETRA.Core.Units.Associations.Models.Utilities
{
    /// <summary>
    /// The details of an accrual as the server sends them; the details screen shows them as they come.
    /// </summary>
    public class AccrualDetails
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Values { get; set; }
    }
}
