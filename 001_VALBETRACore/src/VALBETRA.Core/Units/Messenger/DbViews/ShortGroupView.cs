/*
 * Compact database projection of a group for lists, with its owner.
 */
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.DbViews
{
	public class ShortGroupView
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public int MembersCount { get; set; }

		public string AvatarLink { get; set; }

		public ConversationType ConversationType { get; set; }

		/// <summary>
		/// Nullable, so conversations without an owner keep null.
		/// </summary>
		public ConversationOwnerType? ConversationOwnerType { get; set; }

		public string ConversationOwnerId { get; set; }
	}
}
