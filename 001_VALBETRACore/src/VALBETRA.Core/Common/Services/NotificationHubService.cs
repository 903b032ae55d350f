/*
 * A single hub of in-app events. Each event has exactly one public method that raises it, with
 * this hub as the sender and EventArgs.Empty for the events that carry no data. The services call
 * the raising methods, and the view models and services attach handlers to the events;
 * LoadingStateService raises OnLoadingStateChanged, and SynchronizeService listens to
 * OnSocketChanged. Handlers run one after another, on the thread that called the raising method.
 * An exception thrown by a handler comes back out of the raising method and skips the handlers
 * after it.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// The in-app events: the services and socket handlers report through <see cref="IInternalNotificationHubService"/>,
    /// the view models subscribe through <see cref="INotificationHubService"/>; one instance serves both.
    /// </summary>
    public class NotificationHubService : INotificationHubService, IInternalNotificationHubService
    {
        /// <summary>
        /// Connection and session events: socket status, the automatic logout, per-view loading
        /// states, and the apartment, profile and transport refreshes.
        /// </summary>
        public event EventHandler<SocketStatus> OnSocketChanged;
        public event EventHandler OnAutoLogout;
        public event EventHandler<LoadingStateData> OnLoadingStateChanged;
        public event EventHandler OnRefreshApartments;
        public event EventHandler OnProfileChanged;
        public event EventHandler<Transport> OnUpdateTransport;
        public event EventHandler<string> OnDeleteTransport;
        /// <summary>
        /// Messenger events. They cover incoming messages and conversations, deletions, the unread
        /// count, conversation settings, group members and file upload progress.
        /// </summary>
        public event EventHandler<IEnumerable<MessageEntity>> OnMessages;
        /// <summary>
        /// Raised by LocalMessagesDeleted, separately from OnMessagesDeleted, so a subscriber can
        /// tell the two sources apart by event.
        /// </summary>
        public event EventHandler<IEnumerable<string>> OnLocalMessagesDeleted;
        public event EventHandler<IEnumerable<string>> OnMessagesDeleted;
        public event EventHandler<IEnumerable<Conversation>> OnConversation;
        public event EventHandler<List<string>> OnConversationsDeleted;
        public event EventHandler<string> OnConversationClear;
        public event EventHandler<long> OnCountChanged;
        public event EventHandler<UpdateConversation> OnUpdateConversation;
        public event EventHandler<ConversationMessageStatusData> OnConversationLineChanged;
        public event EventHandler<ConversationNotificationSettingsData> OnUpdateConversationNotificationSettings;
        public event EventHandler<UpdateConversationSettingsData> OnUpdateConversationSettings;
        public event EventHandler<ConversationMembersChanged> OnGroupMembersChanged;
        public event EventHandler<MessageUploadingProgress> OnMessageFileUploadProgressChanged;
        /// <summary>
        /// Publication events: creation, editing, rating, deletion, variants, views, answers,
        /// comments, a finished sync and a full reload request.
        /// </summary>
        public event EventHandler<Publication> OnPublicationCreated;
        public event EventHandler<Publication> OnPublicationEdited;
        public event EventHandler<PublicationRateData> OnPublicationRateChanged;
        public event EventHandler<List<string>> OnPublicationsDeleted;
        public event EventHandler<string> OnVariantDeleted;
        public event EventHandler<PublicationViews> OnPublicationViewsCountChanged;
        public event EventHandler<UpdatePublicationAnswers> OnUpdatePublicationAnswers;
        public event EventHandler<PublicationVariantData> OnVariantChanged;
        public event EventHandler<PublicationVariantData> OnVariantAdded;
        public event EventHandler<Comment> OnCommentAdded;
        public event EventHandler<Comment> OnCommentUpdated;
        public event EventHandler<string> OnCommentDeleted;
        public event EventHandler<PublicationCommentsCount> OnUpdatePublicationCommentsCount;
        public event EventHandler<List<Publication>> OnPublicationsSynced;
        public event EventHandler OnReloadPublications;
        /// <summary>
        /// Notification events: the synced list, the unread flag as a bool, single changes and
        /// deletions, status updates and bill operations.
        /// </summary>
        public event EventHandler<List<Notification>> OnNotificationsSynced;
        public event EventHandler<bool> OnUnreadNotificationsChanged;
        public event EventHandler<Notification> OnNotificationChanged;
        public event EventHandler<BillOperation> OnBillOperationAdded;
        public event EventHandler<string> OnNotificationDeleted;
        public event EventHandler<UpdateNotificationStatus> OnUpdateNotificationStatus;
        /// <summary>
        /// Counter, task, call, SMS, meeting and print receipt events follow; each is raised by the
        /// method named after it.
        /// </summary>
        public event EventHandler<Counter> OnCounterUpdated;
        public event EventHandler<string> OnCounterDeleted;
        public event EventHandler<Counter> OnCounterAdminRequestConfirmed;
        /// <summary>
        /// The payload is a pair of a string key and a bool value.
        /// </summary>
        public event EventHandler<KeyValuePair<string, bool>> OnCounterAdminRequestExpandedChanged;
        public event EventHandler<SubscribeData> OnTaskSubscribersChanged;
        public event EventHandler<SimpleTask> OnTaskAdded;
        public event EventHandler<FullTask> OnTaskEdited;
        public event EventHandler<string> OnTaskDeleted;
        public event EventHandler<CallStatusData> OnCallStatusChanged;
        public event EventHandler OnSendSmsFailed;
        public event EventHandler OnMeetingSynced;
        public event EventHandler<MeetingParticipant> OnParticipantUpdated;
        public event EventHandler<string> OnUpdateParticipantsList;
        public event EventHandler<string> OnMeetingDeleted;
        public event EventHandler<FullMeeting> OnMeetingUpdated;
        public event EventHandler<ApartmentPrintPaperReceipt> OnApartmentPrintReceiptChanged;
        public event EventHandler<AssociationPrintPaperReceipt> OnAssociationPrintReceiptChanged;

        /// <summary>
        /// When no handler is attached, the null-conditional invoke does nothing, as in every
        /// raising method here; SynchronizeService reacts to Disconnected, ReconnectFailed and
        /// Connected.
        /// </summary>
        public void SocketChanged(SocketStatus status) => OnSocketChanged?.Invoke(this, status);

        public void AutoLogout() => OnAutoLogout?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// LoadingStateService calls this only when a view's state really changes, and only after
        /// releasing its lock.
        /// </summary>
        public void LoadingStateChanged(LoadingStateData loadingState) => OnLoadingStateChanged?.Invoke(this, loadingState);

        public void CallStatusChanged(CallStatusData callStatusChangedData) => OnCallStatusChanged?.Invoke(this, callStatusChangedData);

        public void SendSmsFailed() => OnSendSmsFailed?.Invoke(this, EventArgs.Empty);

        public void RefreshApartments() => OnRefreshApartments?.Invoke(this, EventArgs.Empty);

        public void ProfileChanged() => OnProfileChanged?.Invoke(this, EventArgs.Empty);

        public void UpdateTransport(Transport car) => OnUpdateTransport?.Invoke(this, car);

        public void DeleteTransport(string userCarId) => OnDeleteTransport?.Invoke(this, userCarId);

        public void UpdateConversation(UpdateConversation updateConversation) => OnUpdateConversation?.Invoke(this, updateConversation);

        /// <summary>
        /// The method name differs from the event it raises, OnCountChanged, which carries the
        /// unread count as a long.
        /// </summary>
        public void OnMessageCountChanged(long unread) => OnCountChanged?.Invoke(this, unread);

        public void MessagesReceived(IEnumerable<MessageEntity> message) => OnMessages?.Invoke(this, message);

        public void LocalMessagesDeleted(IEnumerable<string> messageIds) => OnLocalMessagesDeleted?.Invoke(this, messageIds);

        /// <summary>
        /// Raises OnMessagesDeleted; local deletions go through LocalMessagesDeleted and
        /// OnLocalMessagesDeleted instead.
        /// </summary>
        public void MessagesDeleted(IEnumerable<string> messageIds) => OnMessagesDeleted?.Invoke(this, messageIds);

        public void ConversationsDeleted(List<string> conversationId) => OnConversationsDeleted?.Invoke(this, conversationId);

        public void ConversationClear(string conversationId) => OnConversationClear?.Invoke(this, conversationId);

        /// <summary>
        /// Raises OnConversation, in the singular, with the whole sequence of conversations.
        /// </summary>
        public void OnConversations(IEnumerable<Conversation> conversations) => OnConversation?.Invoke(this, conversations);

        public void ConversationLineChanged(ConversationMessageStatusData messageStatus) => OnConversationLineChanged?.Invoke(this, messageStatus);

        public void UpdateConversationNotificationSettings(ConversationNotificationSettingsData conversationNotificationSettingsData) => OnUpdateConversationNotificationSettings?.Invoke(this, conversationNotificationSettingsData);

        public void UpdateConversationSettings(UpdateConversationSettingsData conversationSettingsData) => OnUpdateConversationSettings?.Invoke(this, conversationSettingsData);

        public void GroupMembersChanged(ConversationMembersChanged conversationMembersChanged) => OnGroupMembersChanged?.Invoke(this, conversationMembersChanged);

        public void MessageFileUploadProgressChanged(MessageUploadingProgress messageUploadingProgress) => OnMessageFileUploadProgressChanged?.Invoke(this, messageUploadingProgress);

        public void PublicationCreated(Publication publication) => OnPublicationCreated?.Invoke(this, publication);

        public void PublicationEdited(Publication publication) => OnPublicationEdited?.Invoke(this, publication);

        public void PublicationRateChanged(PublicationRateData publicationRate) => OnPublicationRateChanged?.Invoke(this, publicationRate);

        public void PublicationsDeleted(List<string> publicationIds) => OnPublicationsDeleted?.Invoke(this, publicationIds);

        public void VariantAdded(PublicationVariantData variant) => OnVariantAdded?.Invoke(this, variant);

        public void VariantChanged(PublicationVariantData variant) => OnVariantChanged?.Invoke(this, variant);

        public void VariantDeleted(string variantId) => OnVariantDeleted?.Invoke(this, variantId);

        public void PublicationViewsCountChanged(PublicationViews publicationViews) => OnPublicationViewsCountChanged?.Invoke(this, publicationViews);

        public void UpdatePublicationAnswers(UpdatePublicationAnswers publicationAnswers) => OnUpdatePublicationAnswers?.Invoke(this, publicationAnswers);

        public void CommentAdded(Comment comment) => OnCommentAdded?.Invoke(this, comment);

        public void CommentUpdated(Comment comment) => OnCommentUpdated?.Invoke(this, comment);

        public void CommentDeleted(string commentId) => OnCommentDeleted?.Invoke(this, commentId);

        /// <summary>
        /// Raises OnUpdatePublicationCommentsCount, a name that differs from the method's.
        /// </summary>
        public void UpdatePublicationComments(PublicationCommentsCount publicationCommentsCount) => OnUpdatePublicationCommentsCount?.Invoke(this, publicationCommentsCount);

        public void PublicationsSynced(List<Publication> publications) => OnPublicationsSynced?.Invoke(this, publications);

        /// <summary>
        /// Carries no data, only EventArgs.Empty, so subscribers must load the publications again
        /// themselves.
        /// </summary>
        public void ReloadPublications() => OnReloadPublications?.Invoke(this, EventArgs.Empty);

        public void NotificationsSynced(List<Notification> notifications) => OnNotificationsSynced?.Invoke(this, notifications);

        public void UnreadNotificationsChanged(bool value) => OnUnreadNotificationsChanged?.Invoke(this, value);

        /// <summary>
        /// Raises OnNotificationChanged; a subscriber looking for an OnUpdateNotification event
        /// will not find one.
        /// </summary>
        public void UpdateNotification(Notification notification) => OnNotificationChanged?.Invoke(this, notification);

        /// <summary>
        /// Raises OnNotificationDeleted with the id of the notification.
        /// </summary>
        public void DeleteNotification(string notificationId) => OnNotificationDeleted?.Invoke(this, notificationId);

        public void UpdateNotificationStatus(UpdateNotificationStatus notificationStatus) => OnUpdateNotificationStatus?.Invoke(this, notificationStatus);

        public void BillOperationAdded(BillOperation billOperation) => OnBillOperationAdded?.Invoke(this, billOperation);

        public void CounterUpdated(Counter counter) => OnCounterUpdated?.Invoke(this, counter);

        public void CounterDeleted(string id) => OnCounterDeleted?.Invoke(this, id);

        public void CounterAdminRequestConfirmed(Counter counter) => OnCounterAdminRequestConfirmed?.Invoke(this, counter);

        /// <summary>
        /// The pair is passed on unchanged to OnCounterAdminRequestExpandedChanged.
        /// </summary>
        public void CounterAdminRequestExpandedChanged(KeyValuePair<string, bool> counterExpanded) => OnCounterAdminRequestExpandedChanged?.Invoke(this, counterExpanded);

        public void TaskSubscribersChanged(SubscribeData subscribeData) => OnTaskSubscribersChanged?.Invoke(this, subscribeData);

        public void TaskAdded(SimpleTask task) => OnTaskAdded?.Invoke(this, task);

        public void TaskEdited(FullTask task) => OnTaskEdited?.Invoke(this, task);

        public void TaskDeleted(string taskId) => OnTaskDeleted?.Invoke(this, taskId);

        /// <summary>
        /// Like ReloadPublications, this passes EventArgs.Empty and no meeting data.
        /// </summary>
        public void MeetingSynced() => OnMeetingSynced?.Invoke(this, EventArgs.Empty);

        public void ParticipantUpdated(MeetingParticipant participant) => OnParticipantUpdated?.Invoke(this, participant);

        public void UpdateParticipantsList(string meetingId) => OnUpdateParticipantsList?.Invoke(this, meetingId);

        public void MeetingDeleted(string meetingId) => OnMeetingDeleted?.Invoke(this, meetingId);

        public void MeetingUpdated(FullMeeting meeting) => OnMeetingUpdated?.Invoke(this, meeting);

        public void ApartmentPrintReceiptChanged(ApartmentPrintPaperReceipt apartmentPrintPaperReceipt) => OnApartmentPrintReceiptChanged?.Invoke(this, apartmentPrintPaperReceipt);

        public void AssociationPrintReceiptChanged(AssociationPrintPaperReceipt associationPrintPaperReceipt) => OnAssociationPrintReceiptChanged?.Invoke(this, associationPrintPaperReceipt);
    }
}
