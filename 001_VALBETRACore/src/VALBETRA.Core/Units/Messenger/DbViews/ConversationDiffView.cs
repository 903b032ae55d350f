/*
 * Database projection pairing a conversation index with its update time.
 */
namespace VALBETRA.Core.Units.Messenger.DbViews
{
    public class ConversationDiffView
    {
        public int Index { get; set; }
        public long UpdateTime { get; set; }
    }
}
