/*
 * Request body for a feedback post, whose text serializes under the JSON name "message".
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.ProfileInformation.DTO.Feedback
{
	public class AddFeedbackRequestData
	{
		[JsonProperty(PropertyName = "message")]
		public string MessageText { get; set; }

		public AddFeedbackRequestData(string messageText)
		{
			MessageText = messageText;
		}
	}
}
