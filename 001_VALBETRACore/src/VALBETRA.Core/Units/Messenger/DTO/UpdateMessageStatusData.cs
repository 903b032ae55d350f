/*
 * Request body carrying a new message status.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class UpdateMessageStatusData
	{
		public UpdateMessageStatusData(MessageStatus messageStatus)
		{
			MessageStatus = messageStatus;
		}

		[JsonProperty(PropertyName = "status")]
		public MessageStatus MessageStatus;
	}
}
