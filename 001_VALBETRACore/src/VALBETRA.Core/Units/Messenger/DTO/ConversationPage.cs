/*
 * One page of conversations from a paged server response, with its paging metadata.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Messenger.DTO
{
	public class ConversationPage
	{
		[JsonProperty(PropertyName = "content")]
		public List<GetConversationResponseData> Conversations;
		[JsonProperty(PropertyName = "number")] public int Number;
		[JsonProperty(PropertyName = "numberOfElements")]
		public int NumberOfElements;
		[JsonProperty(PropertyName = "pageable")]
		public Pageable Pageable;
		[JsonProperty(PropertyName = "size")]
		public int Size;
		[JsonProperty(PropertyName = "sort")]
		public Sort Sort;
		[JsonProperty(PropertyName = "totalElements")]
		public int TotalElements;
		[JsonProperty(PropertyName = "totalPages")]
		public int TotalPages;
		/// <summary>
		/// First and Last start as true. A response without these keys therefore reads as a single,
		/// complete page.
		/// </summary>
		[JsonProperty(PropertyName = "first")]
		public bool First = true;
		[JsonProperty(PropertyName = "last")]
		public bool Last = true;
	}
}
