/*
 * Turns a tapped notification into a screen by mapping its Type to a target view model and, where
 * needed, loading the referenced data first. FetchDataAndNavigateFromNotification handles the
 * types that need a server call: it hands off to one private helper per data kind, which calls the
 * matching API service and, on success, navigates with the fetched result wrapped in a
 * ViewModelParameter. NavigateFromNotification handles types that open a screen straight from the
 * notification's own fields, or do nothing. NotificationNeedFetch returns true for exactly the set
 * of types the fetching switch handles, so it can choose between the two entry points. Fetch
 * results come back as TryResult<string>, carrying an error key on failure and an empty string on
 * success.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Counters;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Counters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.Units.Notifications.API.Interfaces;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Notifications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.Counters;
using VALBETRA.Core.ViewModels.Associations.CustomerService;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Core.ViewModels.Associations.Tariff;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Core.ViewModels.Notifications;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using MvvmCross;
using MvvmCross.Navigation;

namespace VALBETRA.Core.Units.Notifications.Services.Implementation
{
    public class NotificationNavigationService : INotificationNavigationService
    {
        /// <summary>
        /// Every navigation in this class, on both the fetching and non-fetching paths, goes
        /// through this MvvmCross navigation service.
        /// </summary>
        private readonly IMvxNavigationService _navigationService;
        private readonly IPaymentApiService _paymentApiService;
        private readonly IPublicationFetchService _publicationFetchService;
        private readonly INotificationsApiService _notificationsApiService;
        private readonly ICustomerServiceApiService _customerServiceApiService;
        private readonly IUserAddressService _userAddressService;
        private readonly IMeetingApiService _meetingApiService;
        private readonly ICountersApiService _countersApiService;

        /// <summary>
        /// Only stores the injected services; no calls are made until a navigation method runs.
        /// </summary>
        public NotificationNavigationService(IMvxNavigationService navigationService,
            IPaymentApiService paymentApiService,
            IPublicationFetchService publicationFetchService,
            INotificationsApiService notificationsApiService,
            ICustomerServiceApiService customerServiceApiService,
            IUserAddressService userAddressService,
            IMeetingApiService meetingApiService, 
            ICountersApiService countersApiService)
        {
            _navigationService = navigationService;
            _paymentApiService = paymentApiService;
            _publicationFetchService = publicationFetchService;
            _notificationsApiService = notificationsApiService;
            _customerServiceApiService = customerServiceApiService;
            _userAddressService = userAddressService;
            _meetingApiService = meetingApiService;
            _countersApiService = countersApiService;
        }

        /// <summary>
        /// Returns the helper's task directly instead of awaiting it, so the caller awaits the
        /// fetch and navigation itself. The meaning of ReferenceId depends on the branch: a
        /// publication id, a user-apartment id, a customer task id, a meeting id, a counter id or
        /// an apartment id.
        /// </summary>
        public Task<TryResult<string>> FetchDataAndNavigateFromNotification(NotificationPOCO notification)
        {
            switch (notification.Type)
            {
                // All four publication groups use the same helper, because the fetched
                // publication's own Type, not the notification type, picks the screen.
                case NotificationType.PUBLICATION_ANNOUNCEMENT_ADDED:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_COMMENT_ADDED:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_RATED:
                    return FetchAndNavigateToPublication(notification.ReferenceId);

                case NotificationType.PUBLICATION_DISCUSSION_ADDED:
                case NotificationType.PUBLICATION_DISCUSSION_COMMENT_ADDED:
                case NotificationType.PUBLICATION_DISCUSSION_RATED:
                    return FetchAndNavigateToPublication(notification.ReferenceId);

                case NotificationType.PUBLICATION_POLL_ADDED:
                case NotificationType.PUBLICATION_POLL_RATED:
                case NotificationType.PUBLICATION_POLL_COMMENT_ADDED:
                    return FetchAndNavigateToPublication(notification.ReferenceId);


                case NotificationType.PUBLICATION_VOTING_ADDED:
                case NotificationType.PUBLICATION_VOTING_RATED:
                case NotificationType.PUBLICATION_VOTING_COMMENT_ADDED:
                case NotificationType.PUBLICATION_VOTING_NOT_ANSWERED:
                case NotificationType.PUBLICATION_VOTING_FINISHED_ACCEPTED:
                case NotificationType.PUBLICATION_VOTING_FINISHED_NOT_ACCEPTED:
                    return FetchAndNavigateToPublication(notification.ReferenceId);


                // ReferenceId is passed as the user-apartment id. The notification's own Id
                // travels along so the action screen can refer back to this notification.
                case NotificationType.APARTMENT_APPLICATION:
                    return FetchAndNavigateToApplicationAction(notification.Id, notification.ReferenceId,
                        ActionEnum.AddToApartment);

                // Same flow as an application; only the action value differs, so the action screen
                // knows it is handling an invitation rather than a request to join.
                case NotificationType.APARTMENT_INVITE_BY_USER:
                    return FetchAndNavigateToApplicationAction(notification.Id, notification.ReferenceId,
                        ActionEnum.InviteToApartment);

                case NotificationType.NEW_ORDER:   
                case NotificationType.ORDER_STATUS_CHANGED:
                case NotificationType.ORDER_SUBSCRIBED: 
                    return FetchAndNavigateToCustomerServiceTask(notification.ReferenceId);

                case NotificationType.MEETING:
                    return FetchAndNavigateToMeeting(notification.ReferenceId);

                // The apartment id is needed as well, because counters are fetched per apartment
                // and then searched by id.
                case NotificationType.COUNTER:
                    return FetchAndNavigateToCounter(notification.ReferenceId, notification.ApartmentId);
                    
                // Here ReferenceId is treated as an apartment id, and the association is derived
                // from it inside the helper.
                case NotificationType.PAYMENT_RENT_ADDED:
                case NotificationType.PAYMENT_RENT_CHANGED:
                    return FetchAndNavigateToUtilities(notification.ReferenceId);
                
                default:
                    // Unknown or non-fetch types fail at once with this key, and no API call or
                    // navigation takes place.
                    return Task.FromResult(TryResult.Create(false, "CouldntNavigateToNotification"));
            }
        }

        /// <summary>
        /// Loads the publication by id, then navigates to the opened-publication screen that
        /// matches the publication's kind, passing the loaded object so the screen has it from the
        /// start.
        /// </summary>
        private async Task<TryResult<string>> FetchAndNavigateToPublication(string publicationId)
        {
            var publication = await _publicationFetchService.FetchPublication(publicationId);

            if (!publication.OperationSucceeded)
            {
                // A fixed key replaces whatever error the fetch service reported, so a publication
                // that has been removed and a request that failed look the same to the caller.
                return TryResult.Create(false, "PublicationFetchFailedOrRemoved");
            }

            // If the type matches none of the four cases, the switch falls through without
            // navigating, yet the method still returns success below.
            switch (publication.Result.Type)
            {
                case PublicationsType.ANNOUNCEMENT:
                    await _navigationService.Navigate<OpenedAnnouncementViewModel, ViewModelParameter>(new ViewModelParameter(new OpenPublicationParameter()
                    {
                        Publication = publication.Result
                    }));
                    break;

                case PublicationsType.DISCUSSION:
                    await _navigationService.Navigate<OpenedDiscussionViewModel, ViewModelParameter>(
                        new ViewModelParameter(new OpenPublicationParameter()
                        {
                            Publication = publication.Result
                        }));
                    break;

                case PublicationsType.POLL:
                    await _navigationService.Navigate<OpenedPollViewModel, ViewModelParameter>(
                        new ViewModelParameter(new OpenPublicationParameter()
                        {
                            Publication = publication.Result
                        }));
                    break;

                case PublicationsType.VOTING:
                    await _navigationService.Navigate<OpenedVotingViewModel, ViewModelParameter>(
                        new ViewModelParameter(new OpenPublicationParameter()
                        {
                            Publication = publication.Result
                        }));
                    break;
            }

            return TryResult.Create(true, string.Empty);
        }

        /// <summary>
        /// Loads the approval details for the user-apartment link; if that fails, the service's own
        /// ErrorKey is passed to the caller unchanged.
        /// </summary>
        private async Task<TryResult<string>> FetchAndNavigateToApplicationAction(string notificationId,
            string userApartmentId, ActionEnum actionEnum)
        {
            var response = await _notificationsApiService.GetUserApartmentsApprovalDetails(userApartmentId);

            if (!response.OperationSucceeded)
            {
                return TryResult.Create(false, response.ErrorKey);
            }

            // The parameter bundles both ids, the action and the fetched details, so the action
            // screen can show and act on the request without fetching again.
            await _navigationService.Navigate<NotificationActionViewModel, ViewModelParameter>(new ViewModelParameter(
                new NotificationActionParameter()
                {
                    NotificationId = notificationId,
                    UserApartmentId = userApartmentId,
                    Action = actionEnum,
                    UserApartmentAprovalDetails = response.Result,
                }));

            return TryResult.Create(true, string.Empty);
        }

        /// <summary>
        /// Loads the full customer service task by id; on failure it returns a fixed key rather
        /// than the service's error.
        /// </summary>
        private async Task<TryResult<string>> FetchAndNavigateToCustomerServiceTask(string taskId)
        {
            var response = await _customerServiceApiService.GetFullCustomerTask(taskId);

            if (!response.OperationSucceeded)
            {
                return TryResult.Create(false,"CustomerService.Task.FailedOrRemoved");
            }

            // The full task fetched by id is placed in the SimpleTask property of the parameter.
            await _navigationService.Navigate<OpenedTaskViewModel, ViewModelParameter>(
                new ViewModelParameter(new OpenTaskViewModelParameter()
                {
                    SimpleTask = response.Result
                }));
            return TryResult.Create(true, string.Empty);
        }

        /// <summary>
        /// Loads the meeting referenced by the notification and opens it.
        /// </summary>
        private async Task<TryResult<string>> FetchAndNavigateToMeeting(string notificationReferenceId)
        {
            var response = await _meetingApiService.GetMeeting(notificationReferenceId);

            if (!response.OperationSucceeded)
            {
                return TryResult.Create(false,"Meetings.Notification.FailedOrRemoved");
            }
            // The fetched meeting is given to ViewModelParameter directly, not wrapped in a
            // dedicated parameter object as the other screens are.
            await _navigationService.Navigate<OpenMeetingViewModel, ViewModelParameter>(
                new ViewModelParameter(response.Result));
            return  TryResult.Create(true, string.Empty);

        }

        private async Task<TryResult<string>> FetchAndNavigateToCounter(string counterId, string apartmentId)
        {
            // The API returns all counters of the apartment together with shared settings, so the
            // single counter has to be picked out locally.
            var response = await _countersApiService.GetCounters(apartmentId);
            if (!response.OperationSucceeded)
            {
                return TryResult.Create(false,"Counters.Notification.FailedOrRemoved");
            }

            // The null-conditional makes a missing Counters list behave like a counter that was
            // not found. For example, if the apartment returns counters A and B while the
            // notification references C, counter is null.
            var counter = response.Result.Counters?.FirstOrDefault(x => x.Id == counterId);

            if (counter is null)
            {
                // The same key as a failed fetch, so the caller sees one outcome for "gone" and
                // "unavailable".
                return TryResult.Create(false,"Counters.Notification.FailedOrRemoved");
            }

            // The matched counter and the settings from the same response go together, so the
            // screen shows the counter with the settings that came with it.
            await _navigationService.Navigate<OpenCounterViewModel, ViewModelParameter>(new ViewModelParameter(new OpenCounterViewModelParameter()
            {
                Counter = counter,
                Settings = response.Result.Settings
            }));
            return TryResult.Create(true, string.Empty);
        }

        /// <summary>
        /// Maps the apartment to its association, loads that association's bills, then opens the
        /// utilities screen for the single apartment. A disabled-finances error still counts as a
        /// successful navigation.
        /// </summary>
        private async Task<TryResult<string>> FetchAndNavigateToUtilities(string apartmentId)
        {
            // The address service is resolved from the IoC container at call time. If no
            // association is found for the apartment, ?.Id yields null and the empty check below
            // stops the flow before any API call.
            var associationId = Mvx.IoCProvider.Resolve<IUserAddressService>().GetAssociationByApartment(apartmentId)?.Id;
            if (string.IsNullOrEmpty(associationId))
            {
                return TryResult.Create(false, "Utilities.NotFound");
            }
            
            var response = await _paymentApiService.GetBills(associationId);
            
            if (!response.OperationSucceeded)
            {
                // This one error key is treated as a normal state: the screen opens in inactive
                // mode with only the apartment id and no bill data. Any other error is passed
                // through as a failure.
                if (response.ErrorKey == "my_bills_finances_disabled")
                {
                    await _navigationService.Navigate<UtilitiesViewModel, ViewModelParameter>(
                        new ViewModelParameter(new UtilitiesViewModelParameter()
                        {
                            IsActiveApartment = false,
                            ApartmentId = apartmentId
                        }));
                    return TryResult.Create(true, string.Empty);
                }
                return TryResult.Create(false, response.ErrorKey);
            }

            // The bills response covers every apartment of the association, so the one named by
            // the notification is selected by id. No match means the apartment has no bill entry
            // and the method fails with the not-found key.
            var apartmentBill = response.Result.Apartments.FirstOrDefault(x => x.Id == apartmentId);
            
            if (apartmentBill is null)
            {
                return TryResult.Create(false, "Utilities.NotFound");
            }

            // Active mode carries the association id, the matched apartment's bill and the receipt
            // name from the response, and no separate ApartmentId.
            await _navigationService.Navigate<UtilitiesViewModel, ViewModelParameter>(new ViewModelParameter(new UtilitiesViewModelParameter()
            {
                IsActiveApartment = true,
                AssociationId = associationId,
                BillApartment = apartmentBill,
                ReceiptName = response.Result.ReceiptName
            }));
            return TryResult.Create(true, string.Empty);
        }
        

        /// <summary>
        /// Handles types that need no server call. Several types deliberately end without
        /// navigating, and any type not listed also falls out of the switch without navigating.
        /// Unlike the fetching path, nothing is reported back to the caller.
        /// </summary>
        public async Task NavigateFromNotification(NotificationPOCO notification)
        {
            switch (notification.Type)
            {
                // Informational apartment notifications open no screen.
                case NotificationType.APARTMENT_INFO:
                    return;
                case NotificationType.APARTMENT_ADDED:
                case NotificationType.APARTMENT_APPLICATION_APPROVED:
                case NotificationType.APARTMENT_APPLICATION_APPROVED_BY_TOP_MANAGER:
                    return;
                case NotificationType.MANAGEMENT_TARIFF_CHANGED:
                    // ReferenceId is used as the apartment id for the tariff screen.
                    await _navigationService.Navigate<TariffViewModel, ViewModelParameter>(
                        new ViewModelParameter(new ApartmentParameter()
                        {
                            ApartmentId = notification.ReferenceId
                        })
                    );
                    return;
                case NotificationType.OWNER_NOTIFICATION:
                    // The notification's own Notification content is passed along, so the screen
                    // shows it without loading anything.
                    await _navigationService.Navigate<OwnerNotificationViewModel, ViewModelParameter>(
                        new ViewModelParameter(new OwnerNotificationViewModelParameter()
                        {
                            Notification = notification.Notification
                        })
                    );
                    return;
                case NotificationType.VERSION:
                    // ReferenceId is used as the version string here.
                    await _navigationService.Navigate<VersionViewModel, ViewModelParameter>(
                        new ViewModelParameter(new VersionViewModelParameter()
                        {
                            Version = notification.ReferenceId
                        })
                    );
                    return;


            }
        }

        /// <summary>
        /// Only three types count as having no action; every other type, including APARTMENT_ADDED
        /// or VERSION, and any value not named here, returns true.
        /// </summary>
        public bool NotificationHaveAction(NotificationPOCO notification)
        {
            //Special notifications that don't have any action = don't need fetch from API
            if (notification.Type == NotificationType.APARTMENT_INFO ||
                notification.Type == NotificationType.ORDER_REMOVED ||
                notification.Type == NotificationType.SYSTEM_INFO)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The true cases are exactly the types routed by FetchDataAndNavigateFromNotification. A
        /// type added there must also be added here, or it will not be treated as needing a fetch.
        /// </summary>
        public bool NotificationNeedFetch(NotificationPOCO notification)
        {
            switch (notification.Type)
            {
                case NotificationType.APARTMENT_APPLICATION:
                case NotificationType.APARTMENT_INVITE_BY_USER:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_ADDED:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_COMMENT_ADDED:
                case NotificationType.PUBLICATION_ANNOUNCEMENT_RATED:
                case NotificationType.PUBLICATION_DISCUSSION_ADDED:
                case NotificationType.PUBLICATION_DISCUSSION_COMMENT_ADDED:
                case NotificationType.PUBLICATION_DISCUSSION_RATED:
                case NotificationType.PUBLICATION_POLL_ADDED:
                case NotificationType.PUBLICATION_POLL_RATED:
                case NotificationType.PUBLICATION_POLL_COMMENT_ADDED:
                case NotificationType.PUBLICATION_VOTING_ADDED:
                case NotificationType.PUBLICATION_VOTING_RATED:
                case NotificationType.PUBLICATION_VOTING_COMMENT_ADDED:
                case NotificationType.PUBLICATION_VOTING_NOT_ANSWERED:
                case NotificationType.PUBLICATION_VOTING_FINISHED_ACCEPTED:
                case NotificationType.PUBLICATION_VOTING_FINISHED_NOT_ACCEPTED:
                case NotificationType.PAYMENT_RENT_ADDED:
                case NotificationType.PAYMENT_RENT_CHANGED:
                case NotificationType.NEW_ORDER:
                case NotificationType.ORDER_STATUS_CHANGED:
                case NotificationType.ORDER_SUBSCRIBED:
                case NotificationType.MEETING:
                case NotificationType.COUNTER:
                    return true;

                // The explicit false list and the default give the same result, so any type
                // outside the true list, such as VERSION, needs no fetch.
                case NotificationType.APARTMENT_INFO:
                case NotificationType.APARTMENT_ADDED:
                case NotificationType.APARTMENT_APPLICATION_APPROVED:
                case NotificationType.APARTMENT_APPLICATION_APPROVED_BY_TOP_MANAGER:
                case NotificationType.MANAGEMENT_TARIFF_CHANGED:
                case NotificationType.SYSTEM_INFO:
                case NotificationType.OWNER_NOTIFICATION:
                case NotificationType.ORDER_REMOVED:
                    return false;

                default:
                    return false;
            }
        }
    }
}
