/*
 * Decides which context-menu actions a message offers and checks a command string against that
 * set. GetMessageMenuActions builds the list from the message's type, status, ownership and group
 * flag, plus whether the user is inside the conversation. CheckAction parses the command
 * case-insensitively and tests whether the parsed action is in that list.
 */
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using System;
using System.Collections.Generic;

namespace VALBETRA.Core.Units.Messenger.Helpers
{
    public static class ActionHelper
    {
        /// <summary>
        /// A command that doesn't parse gives false instead of throwing. For example, "reply" on a
        /// SENT message inside the conversation parses to Reply, which is in the list, so the
        /// result is true.
        /// </summary>
        public static bool CheckAction(string command, IMessageAction item, bool isInConversation)
        {
            if (!Enum.TryParse(typeof(ActionTypeEnum), command, true, out object action))
            {
                return false;
            }
            return ActionHelper.GetMessageMenuActions(item, isInConversation).Contains((ActionTypeEnum)action);
        }

        public static List<ActionTypeEnum> GetMessageMenuActions(IMessageAction message, bool isInConversation)
        {
            List<ActionTypeEnum> messageActions = new List<ActionTypeEnum>();
            if (message.MessageType == ContentType.DATE || message.MessageType == ContentType.SYSTEM)
                return messageActions;

            if (message.Status == MessageStatus.REMOVED)
            {
                return messageActions;
            }

            // Copy is offered for text, or for a file or photo whose description is non-empty. The
            // as-casts give null for other payload types, so those checks fail for them.
            if (message.MessageType == ContentType.TEXT ||
                !string.IsNullOrEmpty((message.Payload as FilePayload)?.File?.Description) ||
                !string.IsNullOrEmpty((message.Payload as PhotoPayload)?.Description))
            {
                messageActions.Add(ActionTypeEnum.Copy);
            }

            if (message.Status.IsCorrectStatus() && isInConversation && message.IsGroup)
            {
                messageActions.Add(ActionTypeEnum.Data);
            }

            if (message.MessageType == ContentType.TEXT && message.IsMine && message.Status.IsCorrectStatus() && isInConversation)
            {
                messageActions.Add(ActionTypeEnum.Edit);
            }

            if (message.Status.IsCorrectStatus() && isInConversation)
            {
                messageActions.Add(ActionTypeEnum.Reply);
            }

            // Since && binds tighter than ||, a FAILED message gets Delete whether or not it is
            // the user's own or in the conversation. Other messages need to be the user's own,
            // have a valid status and be in the conversation.
            if (message.Status == MessageStatus.FAILED || message.IsMine && message.Status.IsCorrectStatus() && isInConversation)
            {
                messageActions.Add(ActionTypeEnum.Delete);
            }

            return messageActions;
        }

        /// <summary>
        /// Only FORMED, SENT and DELIVERED count as valid. FAILED, REMOVED and any other status do
        /// not.
        /// </summary>
        private static bool IsCorrectStatus(this MessageStatus status)
        {
            return status == MessageStatus.FORMED ||
                   status == MessageStatus.SENT ||
                   status == MessageStatus.DELIVERED;
        }
    }
}
