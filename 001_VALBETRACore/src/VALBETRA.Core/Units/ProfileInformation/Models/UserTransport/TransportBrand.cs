/*
 * Json.NET model of a vehicle brand. Its Id is what UserTransportPOCO compares to detect a brand
 * change, and its Name drives transport sorting.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using VALBETRA.Core.Units.ProfileInformation.Enums;

namespace VALBETRA.Core.Units.ProfileInformation.Models.UserTransport
{
	public class TransportBrand
	{
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "logoLink")]
		public string LogoLink { get; set; }

		[JsonProperty(PropertyName = "type")]
		public TransportType TransportType { get; set; }
	}
}
