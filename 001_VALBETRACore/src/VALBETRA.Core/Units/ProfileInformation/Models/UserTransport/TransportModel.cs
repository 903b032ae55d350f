/*
 * Json.NET model of a vehicle model. The JSON id maps to ModelId, which is compared when checking
 * for updates.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.Models.UserTransport
{
	public class TransportModel
	{
		[JsonProperty(PropertyName = "id")]
		public string ModelId { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
	}
}
