/*
 * Keeps the last message text for each conversation id in an in-memory dictionary held by this
 * instance, so entries are not stored anywhere else and a new instance starts empty.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class LastTextMessageService : ILastTextMessageService
    {
        private readonly Dictionary<string, string> _lastMessageDictionary = new Dictionary<string, string>();
        
        public TryResult<string> TryGetLastTextMessage(string conversationId)
        {
            // A null or empty id never matches an entry, so it is rejected before the lookup.
            if (string.IsNullOrEmpty(conversationId))
            {
                return TryResult.Unsucceed<string>();
            }
            // Despite its name, nickname holds the cached message text.
            if (!_lastMessageDictionary.TryGetValue(conversationId, out string nickname))
            {
                return TryResult.Unsucceed<string>();
            }
            return TryResult.Create(true, nickname);
        }

        public void AddOrUpdateLastMessageText(string conversationId, string lastMessageText)
        {
            if (string.IsNullOrEmpty(conversationId))
            {
                return;
            }
            // Removing first lets an update replace an existing key, because Dictionary.Add throws
            // on a duplicate key.
            _lastMessageDictionary.Remove(conversationId);
            // Null or empty text leaves the entry removed, so a later lookup for this conversation
            // fails instead of returning blank text.
            if (string.IsNullOrEmpty(lastMessageText))
            {
                return;
            }
            _lastMessageDictionary.Add(conversationId, lastMessageText);
        }
    }
}
