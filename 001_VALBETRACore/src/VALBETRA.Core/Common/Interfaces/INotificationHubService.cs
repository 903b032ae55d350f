/*
 * Outbound side of the notification hub: subscribers attach handlers to these events to react to
 * session, messenger, publication, notification, counter, task, call and meeting updates. Each
 * event has the same payload type as its IInternalNotificationHubService method; events typed as
 * plain EventHandler carry nothing beyond the sender and EventArgs. Payloads such as string, bool
 * and long are used directly as the generic argument, which EventHandler<T> allows.
 */
using System;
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
    public interface INotificationHubService
    {
        /// <summary>
        /// A handler added to any of these events keeps its target reachable from the publisher
        /// until it is removed with -=.
        /// </summary>
        event EventHandler<SocketStatus> OnSocketChanged;
        event EventHandler OnAutoLogout;
        event EventHandler<LoadingStateData> OnLoadingStateChanged;

        /// <summary>
        /// Carries no data, so handlers learn only that the event happened.
        /// </summary>
        event EventHandler OnRefreshApartments;

        event EventHandler OnProfileChanged;
        /// <summary>
        /// Update carries a Transport, delete only an id string.
        /// </summary>
        event EventHandler<Transport> OnUpdateTransport;
        event EventHandler<string> OnDeleteTransport;

        /// <summary>
        /// OnMessages pairs with MessagesReceived and OnCountChanged with OnMessageCountChanged,
        /// matched by payload type.
        /// </summary>
        event EventHandler<IEnumerable<MessageEntity>> OnMessages;
        event EventHandler<IEnumerable<string>> OnLocalMessagesDeleted;
        event EventHandler<IEnumerable<string>> OnMessagesDeleted;
        event EventHandler<IEnumerable<Conversation>> OnConversation;
        /// <summary>
        /// Conversation deletions arrive as List&lt;string&gt;, message deletions as
        /// IEnumerable&lt;string&gt;, so handlers cannot assume one collection type.
        /// </summary>
        event EventHandler<List<string>> OnConversationsDeleted;
        event EventHandler<string> OnConversationClear;
        event EventHandler<long> OnCountChanged;
        event EventHandler<UpdateConversation> OnUpdateConversation;
        event EventHandler<ConversationMessageStatusData> OnConversationLineChanged;
        event EventHandler<ConversationNotificationSettingsData> OnUpdateConversationNotificationSettings;
        event EventHandler<UpdateConversationSettingsData> OnUpdateConversationSettings;
        event EventHandler<ConversationMembersChanged> OnGroupMembersChanged;
        event EventHandler<MessageUploadingProgress> OnMessageFileUploadProgressChanged;

        /// <summary>
        /// Created and edited carry the full Publication, deletion a List of ids.
        /// </summary>
        event EventHandler<Publication> OnPublicationCreated;
        event EventHandler<Publication> OnPublicationEdited;
        event EventHandler<PublicationRateData> OnPublicationRateChanged;
        event EventHandler<List<string>> OnPublicationsDeleted;

        /// <summary>
        /// Added and changed carry PublicationVariantData, deleted only the variant id; declaration
        /// order differs from the matching methods.
        /// </summary>
        event EventHandler<string> OnVariantDeleted;
        event EventHandler<PublicationViews> OnPublicationViewsCountChanged;
        event EventHandler<UpdatePublicationAnswers> OnUpdatePublicationAnswers;
        event EventHandler<PublicationVariantData> OnVariantChanged;
        event EventHandler<PublicationVariantData> OnVariantAdded;

        /// <summary>
        /// OnPublicationsSynced carries the synced list, while OnReloadPublications carries no
        /// data.
        /// </summary>
        event EventHandler<Comment> OnCommentAdded;
        event EventHandler<Comment> OnCommentUpdated;
        event EventHandler<string> OnCommentDeleted;
        event EventHandler<PublicationCommentsCount> OnUpdatePublicationCommentsCount;
        event EventHandler<List<Publication>> OnPublicationsSynced;
        event EventHandler OnReloadPublications;

        /// <summary>
        /// OnUnreadNotificationsChanged carries a bool; OnBillOperationAdded is declared in this
        /// group although its method sits with counters.
        /// </summary>
        event EventHandler<List<Notification>> OnNotificationsSynced;
        event EventHandler<bool> OnUnreadNotificationsChanged;
        event EventHandler<Notification> OnNotificationChanged;
        event EventHandler<BillOperation> OnBillOperationAdded;
        event EventHandler<string> OnNotificationDeleted;
        event EventHandler<UpdateNotificationStatus> OnUpdateNotificationStatus;

        /// <summary>
        /// OnCounterAdminRequestExpandedChanged carries a KeyValuePair&lt;string, bool&gt;: a
        /// string key and a flag.
        /// </summary>
        event EventHandler<Counter> OnCounterUpdated;
        event EventHandler<string> OnCounterDeleted;
        event EventHandler<Counter> OnCounterAdminRequestConfirmed;
        event EventHandler<KeyValuePair<string, bool>> OnCounterAdminRequestExpandedChanged;

        /// <summary>
        /// Added carries a SimpleTask, edited a FullTask, deleted only an id.
        /// </summary>
        event EventHandler<SubscribeData> OnTaskSubscribersChanged;
        event EventHandler<SimpleTask> OnTaskAdded;
        event EventHandler<FullTask> OnTaskEdited;
        event EventHandler<string> OnTaskDeleted;

        /// <summary>
        /// Declared after tasks, though their methods come early in
        /// IInternalNotificationHubService.
        /// </summary>
        event EventHandler<CallStatusData> OnCallStatusChanged;
        event EventHandler OnSendSmsFailed;

        /// <summary>
        /// OnMeetingSynced has no payload; participant-list refresh and deletion carry a meeting
        /// id.
        /// </summary>
        event EventHandler OnMeetingSynced;
        event EventHandler<MeetingParticipant> OnParticipantUpdated;
        event EventHandler<string> OnUpdateParticipantsList;
        event EventHandler<string> OnMeetingDeleted;
        event EventHandler<FullMeeting> OnMeetingUpdated;

        /// <summary>
        /// Receipt-printing changes, one event per apartment and one per association.
        /// </summary>
        event EventHandler<ApartmentPrintPaperReceipt> OnApartmentPrintReceiptChanged;
        event EventHandler<AssociationPrintPaperReceipt> OnAssociationPrintReceiptChanged;
    }
}
