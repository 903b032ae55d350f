/*
 * Bootstraps the application on MvvmCross. Initialize runs a fixed sequence: it registers
 * services, brings the local database schema up to date, moves base settings into the database,
 * and initializes settings. It then maps notification type names to handler instances, attaches
 * two network services as observers of the notification observable service, and sets AppStart as
 * the first-navigation logic. The order matters. InitDb registers the data context service and
 * ensures the schema, including the Settings table, exists before the settings services are
 * resolved. Handlers and observers are wired before the app navigates anywhere.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Handlers.Associations;
using VALBETRA.Core.Handlers.Associations.Meetings;
using VALBETRA.Core.Handlers.Authorization;
using VALBETRA.Core.Handlers.Messaging;
using VALBETRA.Core.Handlers.Notifications;
using VALBETRA.Core.Handlers.Publications;
using VALBETRA.Core.Handlers.User;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Database.Services;
using VALBETRA.Core.Units.Network.Interfaces;
using Microsoft.EntityFrameworkCore;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using System;

namespace VALBETRA.Core
{
    /// <summary>
    /// Application class resolved by MvvmCross; all startup wiring happens in Initialize.
    /// </summary>
    public class App : MvxApplication
    {
        /// <summary>
        /// Called once by MvvmCross during setup; each step below depends on registrations made by
        /// the steps before it.
        /// </summary>
        public override void Initialize()
        {
            // Scans the creatable (non-abstract) types for names ending in "Service" and registers
            // each under every interface it implements, as a singleton built on first resolve
            // rather than now.
            CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();
            // Must run before any settings step, since the schema and the Settings table are
            // prepared here.
            InitDb();
            MigrateBaseSettings();
            InitSettings();
            RegisterHandlers();
            RegisterObservers();
            // The returned locator is ignored; the call is made for its side effect of registering
            // the locator singleton in the override below.
            CreateDefaultViewModelLocator();
            // AppStart is constructed by the container, so its constructor parameters are resolved
            // from the registrations made above.
            RegisterCustomAppStart<AppStart>();
        }

        private void InitSettings()
        {
            Mvx.IoCProvider.Resolve<ISecretSettingsService>().InitSettings();
        }

        /// <summary>
        /// Creates or upgrades the local database so the tables and columns used by the current
        /// code exist, whether the file is new or from an older install.
        /// </summary>
        private void InitDb()
        {
            // Constructs DataContextService now and registers that instance as the
            // IDataContextService singleton; the context it creates is disposed when the using
            // block ends.
            using (var context = Mvx.IoCProvider.ConstructAndRegisterSingleton<IDataContextService, DataContextService>().CreateContext())
            {
                // EnsureCreated builds the full schema from the model only when the database does
                // not exist; an existing database is left as is, which is why the column additions
                // below are needed.
                context.Database.EnsureCreated();
                // Each statement has its own try so that a failure, such as a column that already
                // exists on a fresh or already upgraded database, is swallowed and does not stop
                // the remaining statements.
                try
                {
                    // Adding a column leaves existing rows with NULL in it, so reading code has to
                    // tolerate null for every column added here.
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN EditTime INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN LikesCount INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN Liked INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    // The ReplyTo* columns added here and below store a copy of the replied-to
                    // message's fields on the message row itself.
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToMessageId VARCHAR");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToIndex INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToPayload VARCHAR");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToSenderAvatarLink VARCHAR");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToSenderFirstName VARCHAR");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToSenderLastName VARCHAR");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToSenderUserId VARCHAR");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToStatus INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToType INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToEditTime INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Messages ADD COLUMN ReplyToCreateTime INTEGER");
                }
                catch (Exception)
                {
                }
                // Same pattern applied to the Conversations and Users tables; order between these
                // statements does not matter because each is independent.
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Conversations ADD COLUMN Active INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Users ADD COLUMN AvatarLink VARCHAR");
                }
                catch (Exception)
                {
                }
                try
                {
                    context.Database.ExecuteSqlRaw("ALTER TABLE Conversations ADD COLUMN IsAdmin INTEGER");
                }
                catch (Exception)
                {
                }
                try
                {
                    // Fails when the table already exists, which is the normal case after the
                    // first run or when EnsureCreated already made it; the catch makes this a
                    // create-if-missing step.
                    context.Database.ExecuteSqlRaw("CREATE TABLE Settings (DBId INTEGER NOT NULL CONSTRAINT PK_Settings PRIMARY KEY AUTOINCREMENT, Key TEXT NULL, Value TEXT NULL)");
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs after InitDb so the database, including the Settings table, exists before settings
        /// are copied into it, and before InitSettings reads them.
        /// </summary>
        private void MigrateBaseSettings()
        {
            Mvx.IoCProvider.Resolve<ISettingsBaseService>().MigrateSettingsToDatabase();
        }

        /// <summary>
        /// Builds the dispatch table from notification type name to handler. Each name gets one
        /// handler instance created here, and that instance is reused for every notification of
        /// that type.
        /// </summary>
        private void RegisterHandlers()
        {
            var handlerLocatorService = Mvx.IoCProvider.Resolve<IHandlerLocatorService>();
            // message handlers
            handlerLocatorService.RegisterHandler<DeleteMessageHandler>(MessengerNotificationTypes.MessageDeleted.Name, new DeleteMessageHandler());
            handlerLocatorService.RegisterHandler<MessageEditedHandler>(MessengerNotificationTypes.MessageEdited.Name, new MessageEditedHandler());
            handlerLocatorService.RegisterHandler<MessageLikedHandler>(MessengerNotificationTypes.MessageLiked.Name, new MessageLikedHandler());
            handlerLocatorService.RegisterHandler<NewMessageHandler>(MessengerNotificationTypes.NewMessage.Name, new NewMessageHandler());
            handlerLocatorService.RegisterHandler<ChangeMessageStatusHandler>(MessengerNotificationTypes.ChangeMessageStatus.Name, new ChangeMessageStatusHandler());

            //conversation handlers
            handlerLocatorService.RegisterHandler<UpdateConversationNotificationSettingsHandler>(MessengerNotificationTypes.EditGroupNotificationSettings.Name, new UpdateConversationNotificationSettingsHandler());
            handlerLocatorService.RegisterHandler<UpdateConversationSettingsHandler>(MessengerNotificationTypes.EditGroupSettings.Name, new UpdateConversationSettingsHandler());
            handlerLocatorService.RegisterHandler<UserDeleteConversationHandler>(MessengerNotificationTypes.UserGroupDeleted.Name, new UserDeleteConversationHandler());
            handlerLocatorService.RegisterHandler<DeleteConversationHandler>(MessengerNotificationTypes.GroupDeleted.Name, new DeleteConversationHandler());
            handlerLocatorService.RegisterHandler<CreateConversationHandler>(MessengerNotificationTypes.GroupAdded.Name, new CreateConversationHandler());
            handlerLocatorService.RegisterHandler<GroupMembersChangedHandler>(MessengerNotificationTypes.GroupMembersChanged.Name, new GroupMembersChangedHandler());
            handlerLocatorService.RegisterHandler<GroupAdminsChangedHandler>(MessengerNotificationTypes.GroupAdminsChanged.Name, new GroupAdminsChangedHandler());

            //publication handlers
            handlerLocatorService.RegisterHandler<ChangePublicationStatusHandler>(PublicationNotificationTypes.PublicationStatusChanged.Name, new ChangePublicationStatusHandler());
            handlerLocatorService.RegisterHandler<PublicationRatedHandler>(PublicationNotificationTypes.PublicationRated.Name, new PublicationRatedHandler());
            handlerLocatorService.RegisterHandler<PublicationAddedHandler>(PublicationNotificationTypes.PublicationAdded.Name, new PublicationAddedHandler());
            handlerLocatorService.RegisterHandler<PublicationEditedHandler>(PublicationNotificationTypes.PublicationEdited.Name, new PublicationEditedHandler());
            handlerLocatorService.RegisterHandler<PublicationVariantAddedHandler>(PublicationNotificationTypes.PublicationVariantAdded.Name, new PublicationVariantAddedHandler());
            handlerLocatorService.RegisterHandler<PublicationVariantEditedHandler>(PublicationNotificationTypes.PublicationVariantEdited.Name, new PublicationVariantEditedHandler());
            handlerLocatorService.RegisterHandler<PublicationVariantRemovedHandler>(PublicationNotificationTypes.PublicationVariantRemoved.Name, new PublicationVariantRemovedHandler());
            handlerLocatorService.RegisterHandler<AnswerOnPublicationPercentageHandler>(PublicationNotificationTypes.PublicationAnsweredPercentage.Name, new AnswerOnPublicationPercentageHandler());
            handlerLocatorService.RegisterHandler<PublicationViewedHandler>(PublicationNotificationTypes.PublicationViewed.Name, new PublicationViewedHandler());
            handlerLocatorService.RegisterHandler<CommentAddedHandler>(PublicationNotificationTypes.CommentAdded.Name, new CommentAddedHandler());
            handlerLocatorService.RegisterHandler<CommentRemovedHandler>(PublicationNotificationTypes.CommentRemoved.Name, new CommentRemovedHandler());
            handlerLocatorService.RegisterHandler<CommentUpdatedHandler>(PublicationNotificationTypes.CommentUpdated.Name, new CommentUpdatedHandler());

            //user handler
            handlerLocatorService.RegisterHandler<ApartmentApplicationHandler>(UserNotificationTypes.ApartmentApplication.Name, new ApartmentApplicationHandler());
            handlerLocatorService.RegisterHandler<ApartmentAddedHandler>(UserNotificationTypes.ApartmentAdded.Name, new ApartmentAddedHandler());
            handlerLocatorService.RegisterHandler<ApartmentApplicationApproveHandler>(UserNotificationTypes.ApartmentApplicationApprove.Name, new ApartmentApplicationApproveHandler());
            handlerLocatorService.RegisterHandler<ApartmentInviteApprovedHandler>(UserNotificationTypes.ApartmentInviteApproved.Name, new ApartmentInviteApprovedHandler());
            handlerLocatorService.RegisterHandler<ApartmentInviteRejectedHandler>(UserNotificationTypes.ApartmentInviteRejected.Name, new ApartmentInviteRejectedHandler());
            handlerLocatorService.RegisterHandler<ApartmentInviteHandler>(UserNotificationTypes.ApartmentInvite.Name, new ApartmentInviteHandler());
            handlerLocatorService.RegisterHandler<ApartmentRemovedHandler>(UserNotificationTypes.ApartmentRemoved.Name, new ApartmentRemovedHandler());

            //notification handler
            handlerLocatorService.RegisterHandler<NotificationAddedHandler>(NotificationSocketTypes.NotificationAdded.Name, new NotificationAddedHandler());
            handlerLocatorService.RegisterHandler<NotificationUpdatedHandler>(NotificationSocketTypes.NotificationUpdated.Name, new NotificationUpdatedHandler());
            handlerLocatorService.RegisterHandler<NotificationDeletedHandler>(NotificationSocketTypes.NotificationDeleted.Name, new NotificationDeletedHandler());

            //association
            handlerLocatorService.RegisterHandler<RentOperationAddedHandler>(AssociationsNotificationTypes.RentOperationAdded.Name, new RentOperationAddedHandler());

            //authorization
            handlerLocatorService.RegisterHandler<CallStatusChangedHandler>(AuthorizationNotificationTypes.CallStatusChanged.Name, new CallStatusChangedHandler());
            handlerLocatorService.RegisterHandler<SendSmsFailedHandler>(AuthorizationNotificationTypes.SendSmsFailed.Name, new SendSmsFailedHandler());

            //meeting
            handlerLocatorService.RegisterHandler<MeetingUpdatedHandler>(MeetingNotificationTypes.MeetingUpdated.Name, new MeetingUpdatedHandler());
            handlerLocatorService.RegisterHandler<MeetingDeletedHandler>(MeetingNotificationTypes.MeetingDeleted.Name, new MeetingDeletedHandler());
            handlerLocatorService.RegisterHandler<MeetingParticipantUpdatedHandler>(MeetingNotificationTypes.ParticipantsUpdated.Name, new MeetingParticipantUpdatedHandler());
        }

        /// <summary>
        /// Subscribes the response-handler hub and the server request queue to the notification
        /// observable service.
        /// </summary>
        private void RegisterObservers()
        {
            var notificationObservableService = Mvx.IoCProvider.Resolve<INotificationObservableService>();
            // The cast to the concrete class throws InvalidCastException if the interface is ever
            // registered with a different implementation.
            notificationObservableService.SetObserver((Units.Network.Services.ResponseHandlerHubService)Mvx.IoCProvider.Resolve<IResponseHandlerHubService>());
            notificationObservableService.SetObserver((Units.Network.Services.ServerRequestQueueService)Mvx.IoCProvider.Resolve<IServerRequestQueueService>());
        }
        /// <summary>
        /// Returns the same locator on every call: the first call creates the MvvmCross default and
        /// registers it, and later calls find it already registered and resolve it.
        /// </summary>
        protected override IMvxViewModelLocator CreateDefaultViewModelLocator()
        {
            if (!Mvx.IoCProvider.CanResolve<IMvxViewModelLocator>())
            {
                var mvvmCrossViewModelLocator = base.CreateDefaultViewModelLocator();
                Mvx.IoCProvider.RegisterSingleton(mvvmCrossViewModelLocator);
            }
            return Mvx.IoCProvider.Resolve<IMvxViewModelLocator>();
        }
    }
}
