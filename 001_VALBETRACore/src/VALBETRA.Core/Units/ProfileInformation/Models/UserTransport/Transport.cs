/*
 * Json.NET model of one user vehicle. The JSON fields id and number map to UserCarId and
 * RegistrationNumber, and brand, model and color are nested objects.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.Models.UserTransport
{
	public class Transport
	{
		[JsonProperty(PropertyName = "id")]
		public string UserCarId { get; set; }

		[JsonProperty(PropertyName = "number")]
		public string RegistrationNumber { get; set; }

		[JsonProperty(PropertyName = "brand")]
		public TransportBrand Brand { get; set; }

		[JsonProperty(PropertyName = "model")]
		public TransportModel Model { get; set; }

		[JsonProperty(PropertyName = "color")]
		public TransportColor Color { get; set; }
	}
}
