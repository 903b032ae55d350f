/*
 * Database projection of a message id and its index.
 */
namespace VALBETRA.Core.Units.Messenger.DbViews
{
	public class ShortMessageData
	{
		public string Id { get; set; }

		public long MessageIndex { get; set; }
	}
}
