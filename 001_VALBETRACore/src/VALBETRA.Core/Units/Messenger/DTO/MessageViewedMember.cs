/*
 * A conversation member extended with the time they viewed a message and whether they liked it.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class MessageViewedMember : ConversationMember
	{
		[JsonProperty(PropertyName = "viewDateTime")]
		public long ViewDateTime;

		[JsonProperty(PropertyName = "liked")]
		public bool IsLiked;
	}
}
