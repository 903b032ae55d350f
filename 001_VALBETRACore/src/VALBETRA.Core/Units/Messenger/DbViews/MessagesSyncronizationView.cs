/*
 * Database projection of a message id with its status.
 */
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.DbViews
{
	public class MessagesSyncronizationView
	{
		public string Id { get; set; }

		public MessageStatus Status { get; set; }
	}
}
