/*
 * Inbound side of the notification hub: callers push updates in through these methods, one per
 * kind of change, grouped as session, calls, apartments, profile and transport, messenger,
 * publications, comments, notifications, bills and counters, tasks, meetings and receipt printing.
 * It lines up one to one with INotificationHubService, 58 methods here and 58 events there, each
 * pair sharing its payload type, so adding a new kind of update means adding to both.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IInternalNotificationHubService
    {
        /// <summary>
        /// Session updates pair with OnSocketChanged, OnAutoLogout and OnLoadingStateChanged.
        /// </summary>
        void SocketChanged(SocketStatus status);
        void AutoLogout();
        void LoadingStateChanged(LoadingStateData loadingState);

        /// <summary>
        /// These pair with OnCallStatusChanged and OnSendSmsFailed, which are declared near the end
        /// of the event list.
        /// </summary>
        void CallStatusChanged(CallStatusData callStatusChangedData);
        void SendSmsFailed();

        /// <summary>
        /// Parameterless, matching the payload-less OnRefreshApartments.
        /// </summary>
        void RefreshApartments();

        void ProfileChanged();
        /// <summary>
        /// An update passes the whole Transport, a deletion only its id string.
        /// </summary>
        void UpdateTransport(Transport car);
        void DeleteTransport(string userCarId);

        /// <summary>
        /// Several messenger names differ from their events: OnMessageCountChanged pairs with
        /// OnCountChanged, MessagesReceived with OnMessages, OnConversations with OnConversation.
        /// </summary>
        void UpdateConversation(UpdateConversation updateConversation);
        void OnMessageCountChanged(long unread);
        void MessagesReceived(IEnumerable<MessageEntity> message);
        void LocalMessagesDeleted(IEnumerable<string> messageIds);
        void MessagesDeleted(IEnumerable<string> messageIds);
        /// <summary>
        /// Takes a List of ids, while the message deletions above take IEnumerable, matching each
        /// event's type.
        /// </summary>
        void ConversationsDeleted(List<string> conversationId);
        void ConversationClear(string conversationId);
        void OnConversations(IEnumerable<Conversation> conversations);
        void ConversationLineChanged(ConversationMessageStatusData messageStatus);
        void UpdateConversationNotificationSettings(ConversationNotificationSettingsData conversationNotificationSettingsData);
        void UpdateConversationSettings(UpdateConversationSettingsData conversationSettingsData);
        void GroupMembersChanged(ConversationMembersChanged conversationMembersChanged);
        void MessageFileUploadProgressChanged(MessageUploadingProgress messageUploadingProgress);

        /// <summary>
        /// Create and edit pass the full Publication; deletion passes a List of ids only.
        /// </summary>
        void PublicationCreated(Publication publication);
        void PublicationEdited(Publication publication);
        void PublicationRateChanged(PublicationRateData publicationRate);
        void PublicationsDeleted(List<string> publicationIds);

        void VariantAdded(PublicationVariantData variant);
        void VariantChanged(PublicationVariantData variant);
        void VariantDeleted(string variantId);
        void PublicationViewsCountChanged(PublicationViews publicationViews);
        void UpdatePublicationAnswers(UpdatePublicationAnswers publicationAnswers);

        /// <summary>
        /// Comment changes and syncs; UpdatePublicationComments pairs with
        /// OnUpdatePublicationCommentsCount.
        /// </summary>
        void CommentAdded(Comment comment);
        void CommentUpdated(Comment comment);
        void CommentDeleted(string commentId);
        void UpdatePublicationComments(PublicationCommentsCount publicationCommentsCount);
        void PublicationsSynced(List<Publication> publications);
        void ReloadPublications();

        /// <summary>
        /// UpdateNotification pairs with OnNotificationChanged and DeleteNotification with
        /// OnNotificationDeleted.
        /// </summary>
        void NotificationsSynced(List<Notification> notifications);
        void UnreadNotificationsChanged(bool value);
        void UpdateNotification(Notification notification);
        void DeleteNotification(string notificationId);
        void UpdateNotificationStatus(UpdateNotificationStatus notificationStatus);

        /// <summary>
        /// BillOperationAdded sits with counters here but among the notification events in
        /// INotificationHubService.
        /// </summary>
        void BillOperationAdded(BillOperation billOperation);
        void CounterUpdated(Counter counter);
        void CounterDeleted(string id);
        void CounterAdminRequestConfirmed(Counter counter);
        /// <summary>
        /// The pair holds a string key and a bool, the same type as
        /// OnCounterAdminRequestExpandedChanged.
        /// </summary>
        void CounterAdminRequestExpandedChanged(KeyValuePair<string, bool> counterExpanded);

        void TaskSubscribersChanged(SubscribeData subscribeData);
        /// <summary>
        /// Adding passes a SimpleTask, editing a FullTask; deletion passes only the id.
        /// </summary>
        void TaskAdded(SimpleTask task);
        void TaskEdited(FullTask task);
        void TaskDeleted(string taskId);

        /// <summary>
        /// MeetingSynced has no payload; list refresh and deletion pass a meeting id string.
        /// </summary>
        void MeetingSynced();
        void ParticipantUpdated(MeetingParticipant participant);
        void UpdateParticipantsList(string meetingId);
        void MeetingDeleted(string meetingId);
        void MeetingUpdated(FullMeeting meeting);

        /// <summary>
        /// Receipt-printing changes at apartment and association level, each with its own payload
        /// type.
        /// </summary>
        void ApartmentPrintReceiptChanged(ApartmentPrintPaperReceipt apartmentPrintPaperReceipt);
        void AssociationPrintReceiptChanged(AssociationPrintPaperReceipt associationPrintPaperReceipt);
    }
}
