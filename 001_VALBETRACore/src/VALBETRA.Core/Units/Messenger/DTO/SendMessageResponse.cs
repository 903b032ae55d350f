/*
 * Server answer to a sent message, giving its id, server receive time and index.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class SendMessageResponse
	{
		public SendMessageResponse()
		{
		}

		[JsonProperty(PropertyName = "id")]
		public string Id;
		/// <summary>
		/// ServerReceiveTime is the value the comparers order and match messages by.
		/// </summary>
		[JsonProperty(PropertyName = "serverReceiveTime")]
		public long ServerReceiveTime;
		[JsonProperty(PropertyName = "index")]
		public long Index;
	}
}
