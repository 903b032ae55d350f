/*
 * Database projection mapping a group id to its name.
 */
namespace VALBETRA.Core.Units.Messenger.DbViews
{
	public class GroupNameView
	{
		public string GroupId { get; set; }

		public string GroupName { get; set; }
	}
}
