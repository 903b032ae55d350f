/*
 * Chooses a chat row layout for each message. The checks run top to bottom and the first match
 * wins: date separators first, then system events, then deleted or typed rows for the user's own
 * messages, then for personal chats, then for group chats. Combinations that match none of these
 * throw.
 */
using System;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace VALBETRA.Droid.TemplateSelectors
{
    public class ChatTemplateSelector : MvxTemplateSelector<MessagePOCO>
    {
        public override int GetItemLayoutId(int fromViewType) => fromViewType;

        protected override int SelectItemViewType(MessagePOCO message)
        {
            // The enum is compared as an int against -1, which marks a date separator row. It is
            // checked first, so the later payload casts never see a separator.
            if ((int) message.MessageType == -1)
                return Resource.Layout.viewholder_date_separator;

            // For SYSTEM messages the payload is cast to SystemPayload. SettingsChanged then
            // decides between an empty spacer row and the info event row on the next check.
            if (message.MessageType == ContentType.SYSTEM && !((SystemPayload) message.Payload).SettingsChanged)
                return Resource.Layout.viewholder_space_item;

            if (message.MessageType == ContentType.SYSTEM && ((SystemPayload) message.Payload).SettingsChanged)
                return Resource.Layout.viewholder_info_event;

            // Own messages are matched before any IsGroup test, so the chat kind does not matter
            // for them. REMOVED is tested before content type, so a deleted own photo gets the
            // deleted row, not the image row.
            if (message.Status == MessageStatus.REMOVED && message.IsMine)
                return Resource.Layout.viewholder_deleted_own_message;

            if (message.MessageType == ContentType.TEXT && message.IsMine)
                return Resource.Layout.viewholder_text_message;

            if (message.MessageType == ContentType.PHOTO && message.IsMine)
                return Resource.Layout.viewholder_image_message;

            if (message.MessageType == ContentType.FILE && message.IsMine)
                return Resource.Layout.viewholder_file_message;

            // Other people's messages are split by IsGroup into personal and group layouts. As
            // with own messages, REMOVED takes precedence over TEXT, PHOTO and FILE.
            if (message.Status == MessageStatus.REMOVED && !message.IsGroup && !message.IsMine)
                return Resource.Layout.viewholder_deleted_pesonal_message;

            if (message.MessageType == ContentType.TEXT && !message.IsGroup && !message.IsMine)
                return Resource.Layout.viewholder_text_personal_message;

            if (message.MessageType == ContentType.PHOTO && !message.IsGroup && !message.IsMine)
                return Resource.Layout.viewholder_image_personal_message;

            if (message.MessageType == ContentType.FILE && !message.IsGroup && !message.IsMine)
                return Resource.Layout.viewholder_file_personal_message;

            if (message.Status == MessageStatus.REMOVED && message.IsGroup && !message.IsMine)
                return Resource.Layout.viewholder_deleted_group_message;

            if (message.MessageType == ContentType.TEXT && message.IsGroup && !message.IsMine)
                return Resource.Layout.viewholder_text_group_message;

            if (message.MessageType == ContentType.PHOTO && message.IsGroup && !message.IsMine)
                return Resource.Layout.viewholder_image_group_message;

            if (message.MessageType == ContentType.FILE && message.IsGroup && !message.IsMine)
                return Resource.Layout.viewholder_file_group_message;

            // Reached when a message is not REMOVED and its type is none of TEXT, PHOTO or FILE.
            // The exception goes to the caller instead of a layout id.
            throw new ArgumentException("Unknown message type to inflate layout");
        }
    }
}
