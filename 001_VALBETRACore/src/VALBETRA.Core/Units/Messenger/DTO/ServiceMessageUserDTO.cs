/*
 * A user reference inside a service message payload.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class ServiceMessageUserDTO
	{
		[JsonProperty(PropertyName = "userId")]
		public string UserId { get; set; }
	}
}
