using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.SearchAddress.Models
{
    /// <summary>
    /// An address that the geocoding found for a place.
    /// </summary>
    public class GeocodeResult
    {
        private const string StreetNumberType = "street_number";

        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonProperty("address_components")]
        public List<AddressComponent> AddressComponents { get; set; }

        /// <summary>
        /// The building number of the address, if the address names one.
        /// </summary>
        public TryResult<string> TryGetBuildingNumber()
        {
            var number = AddressComponents?
                .FirstOrDefault(x => x?.Types != null && x.Types.Contains(StreetNumberType))?
                .LongName;

            return string.IsNullOrWhiteSpace(number)
                ? TryResult.Unsucceed<string>()
                : TryResult.Create(true, number);
        }
    }
}
