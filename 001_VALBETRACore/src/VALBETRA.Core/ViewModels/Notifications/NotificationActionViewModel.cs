/*
 * Shows one approval notification, either a request to add someone to an apartment or an
 * invitation, and lets the user accept or reject it. Prepare must run first: it reads the
 * navigation parameter and fills the display fields plus the hidden ids and action type. Accept
 * and Reject then choose a server call from that action type. Only after the server reports
 * success do they update the notification through the notification service and close the view. On
 * failure they show an alert and leave the view open.
 */
using VALBETRA.Core.Common.DTO;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace VALBETRA.Core.ViewModels.Notifications
{
    public class NotificationActionViewModel : BaseViewModel
    {
        #region Services

        private readonly IUserApartmentsService _userApartmentsService;
        private readonly INotificationOperationService _notificationOperationService;
        private readonly ITenantsApiService _tenantsApiService;

        #endregion


        #region Properties

        private string _fullName;
        public string FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value);
        }

        private string _photoUrl;
        public string PhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }

        private string NotificationId { get; set; }
        private string UserApartmentId { get; set; }

        private TextDTO _text;
        public TextDTO Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public string PhoneNumber { get; set; }

        private ActionEnum Action { get; set; }

        public bool ApproveAllowed { get; set; }


        public IMvxAsyncCommand AcceptCommand { get; }
        public IMvxAsyncCommand RejectCommand { get; }

        #endregion

        /// <summary>
        /// Both commands are wrapped with the busy variant, so the wrapper controls how each server
        /// call runs while the user waits.
        /// </summary>
        public NotificationActionViewModel(IUserApartmentsService userApartmentsService,
        INotificationOperationService notificationOperationService,
        ITenantsApiService tenantsApiService)
        {
            _userApartmentsService = userApartmentsService;
            _notificationOperationService = notificationOperationService;
            _tenantsApiService = tenantsApiService;

            AcceptCommand = ServerCommandWrapperService.GetWithBusyCommand(Accept);
            RejectCommand = ServerCommandWrapperService.GetWithBusyCommand(Reject);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // The parameter is expected to hold a NotificationActionParameter whose approval
            // details are present, since details is dereferenced without a check.
            var data = parameter.Deserialize<NotificationActionParameter>();
            NotificationId = data.NotificationId;
            UserApartmentId = data.UserApartmentId;
            var details = data.UserApartmentAprovalDetails;
            Action = data.Action;

            // Built by plain concatenation, so "Ann" and "Lee" give "Ann Lee", and a null last
            // name leaves "Ann " with a trailing space.
            FullName = details.FirstName + " " + details.LastName;
            PhotoUrl = details.AvatarLink;
            Text = details.Text;
            // Null when the details carry no login, so the view can get a missing phone number.
            PhoneNumber = details.Login?.Number;
            ApproveAllowed = details.ApproveAllowed;
        }

        /// <summary>
        /// Used when Action is AddToApartment: it sends the decision for UserApartmentId to the
        /// tenants API. It returns false after showing the alert keyed by the response's ErrorKey,
        /// so callers stop before touching the notification.
        /// </summary>
        private async Task<bool> ApproveTenant(bool isApproved)
        {
            var response = await _tenantsApiService.ApproveUser(UserApartmentId, isApproved);
            if (!response.OperationSucceeded)
            {
                await AsyncAlertFromResources(response.ErrorKey);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Used for every other action type. Unlike ApproveTenant, the alert key comes from the
        /// response's Result field rather than an error key.
        /// </summary>
        private async Task<bool> ApproveInvite(bool isApproved)
        {
            var response = await _userApartmentsService.ApproveInviteToApartment(UserApartmentId, isApproved);
            if (!response.OperationSucceeded)
            {
                await AsyncAlertFromResources(response.Result);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing unless the details allowed approval. The order matters: the notification is
        /// updated and the view closed only after the approval call succeeds.
        /// </summary>
        private async Task Accept()
        {
            if (!ApproveAllowed) return;
            if (Action == ActionEnum.AddToApartment)
            {
                if (!await ApproveTenant(true))
                    return;
            }
            else if (!await ApproveInvite(true))
                return;

            await _notificationOperationService.UpdateNotification(NotificationId);
            await NavigationService.Close(this);
        }

        /// <summary>
        /// Mirrors Accept with a false decision, but has no ApproveAllowed check, so rejecting is
        /// possible even when approving is not.
        /// </summary>
        private async Task Reject()
        {
            if (Action == ActionEnum.AddToApartment)
            {
                if (!await ApproveTenant(false))
                    return;
            }
            else if (!await ApproveInvite(false))
                return;

            await _notificationOperationService.UpdateNotification(NotificationId);
            await NavigationService.Close(this);
        }
    }
}
