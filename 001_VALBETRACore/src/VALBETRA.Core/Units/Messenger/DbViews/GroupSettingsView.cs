/*
 * Database projection of the group settings that a settings screen needs.
 */
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.DbViews
{
    public class GroupSettingsView
    {
        public string Id { get; set; }

        public string Name { get; set; }

		public string AvatarLink { get; set; }

        public int MembersCount { get; set; }

		public bool Notification { get; set; }

		public string AdminUserId { get; set; }

		/// <summary>
		/// Nullable, matching the nullable IsAdmin column in ConversationEntity.
		/// </summary>
		public bool? IsAdmin { get; set; }

		public ConversationType ConversationType { get; set; }
	}
}
