/*
 * Who has viewed a message: a page of members with view details, plus viewer and total counts.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.DTO;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class GetMessageDetailsResponse
	{
		/// <summary>
		/// The members arrive as a paged response, not as a flat list.
		/// </summary>
		[JsonProperty(PropertyName = "members")]
		public PageableResponse<MessageViewedMember> Members;

		[JsonProperty(PropertyName = "viewersCount")]
		public int ViewersCount;

		[JsonProperty(PropertyName = "totalCount")]
		public int TotalCount;
	}
}
