/*
 * Json.NET model of a vehicle color. The JSON id maps to ColorId, which is compared when checking
 * for updates.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.Models.UserTransport
{
	public class TransportColor
	{
		[JsonProperty(PropertyName = "id")]
		public string ColorId { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "code")]
		public string Code { get; set; }
	}
}
