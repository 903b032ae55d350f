using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.UserAddresses
{
    /// <summary>
    /// The user's cards (associations and requested addresses) with the server's empty-screen texts.
    /// </summary>
    public class UserCards
    {
        [JsonProperty(PropertyName = "cards")]
        public List<Card> Cards { get; set; }

        [JsonProperty(PropertyName = "empties")]
        public Dictionary<string, EmptyInfo> Empties { get; set; }
    }
}
