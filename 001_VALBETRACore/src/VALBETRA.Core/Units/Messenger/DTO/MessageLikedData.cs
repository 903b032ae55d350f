/*
 * Server notice of a like change on a message, with the updated like count.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class MessageLikedData
	{
		[JsonProperty(PropertyName = "messageId")]
		public string MessageId;

		[JsonProperty(PropertyName = "liked")]
		public bool Liked;

		[JsonProperty(PropertyName = "likesCount")]
		public int LikesCount;
	}
}
