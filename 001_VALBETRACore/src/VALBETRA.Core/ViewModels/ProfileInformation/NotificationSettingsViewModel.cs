/*
 * Loads a user's notification preferences and lets them be edited: a global switch, three
 * per-category switches, and a do-not-disturb window with start and end times. The settings arrive
 * serialized in Prepare and are copied straight into backing fields during Initialize, so loading
 * them never calls the server. Each later category toggle goes through a TrySet method. That
 * method stores the new value, sends it to the notifications API, and restores the previous value
 * with an alert if the API reports failure. Do-not-disturb changes are always sent as a whole: the
 * flag, both times of day and the local time zone id.
 */
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.ViewModels.Abstract;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.ProfileInformation
{
    public class NotificationSettingsViewModel : BaseViewModel
    {
        private readonly INotificationSettingsApiService _notificationsApiService;
        private readonly IPushNotificationTokenValidationService _pushNotificationTokenValidationService;

        /// <summary>
        /// Server snapshot handed in at navigation. It is read only by SetNotificationData and
        /// SetDnd; when it is null every switch keeps its default of false.
        /// </summary>
        private NotificationSettings _notificationSettings;

        private bool _generalNotificationsEnabled;
        private bool _messengerNotificationsEnabled;
        private bool _publicationsNotificationsEnabled;
        private bool _communalNotificationsEnabled;

        private bool _doNotDisturbEnabled;
        private DateTime _dnDFromTime;
        private DateTime _dnDToTime;

        public bool GeneralNotificationsEnabled
        {
            get => _generalNotificationsEnabled;
            // The setter does not store the value itself. TrySetGeneralNotifications changes the
            // field and then raises the change event with whatever value is left after the server
            // replies.
            set => TrySetGeneralNotifications(value);
        }

        public bool MessengerNotificationsEnabled
        {
            get => _messengerNotificationsEnabled;
            set => TrySetMessengerNotifications(value);
        }

        public bool PublicationsNotificationsEnabled
        {
            get => _publicationsNotificationsEnabled;
            set => TrySetPublicationsNotifications(value);
        }

        public bool CommunalNotificationsEnabled
        {
            get => _communalNotificationsEnabled;
            set => TrySetCommunalNotifications(value);
        }

        public bool DoNotDisturbEnabled
        {
            get => _doNotDisturbEnabled;
            set
            {
                // Storing the flag comes first because EditDnDTime reads DoNotDisturbEnabled.
                // Every toggle therefore sends the full do-not-disturb settings, including the
                // current times.
                SetProperty(ref _doNotDisturbEnabled, value);
                EditDnDTime();
            }
        }

        public DateTime DnDFromTime
        {
            get => _dnDFromTime;
            // Setting a time only updates local state. The server sees it when EditDnDTime runs,
            // from EndEditingDnDTimeCommand or the DoNotDisturbEnabled setter.
            set => SetProperty(ref _dnDFromTime, value);
        }

        public DateTime DnDToTime
        {
            get => _dnDToTime;
            set => SetProperty(ref _dnDToTime, value);
        }

        public ICommand OpenNotificationSettingsCommand { get; }
        public ICommand CheckPushNotificationsCommand { get; }

        public ICommand EndEditingDnDTimeCommand { get; }

        public NotificationSettingsViewModel(INotificationSettingsApiService notificationsApiService,
                                             IPlatformService platformService,
                                             IPushNotificationTokenValidationService pushNotificationTokenValidationService)
        {
            _notificationsApiService = notificationsApiService;
            _pushNotificationTokenValidationService = pushNotificationTokenValidationService;

            OpenNotificationSettingsCommand = ServerCommandWrapperService.GetParallelCommand(platformService.OpenNotificationSettings);
            // CheckPushNotifications returns false after showing the failure text, and
            // CheckPushNotificationsSuccess only shows the success alert.
            CheckPushNotificationsCommand = ServerCommandWrapperService.GetWithBusyCommand(CheckPushNotifications, null, null, CheckPushNotificationsSuccess);
            EndEditingDnDTimeCommand = ServerCommandWrapperService.GetParallelCommand(EditDnDTime);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // A null parameter leaves _notificationSettings null, which SetNotificationData treats
            // as nothing to show.
            _notificationSettings = parameter?.Deserialize<NotificationSettings>();
        }

        public override Task Initialize()
        {
            SetNotificationData();

            return base.Initialize();
        }

        private void SetNotificationData()
        {
            // This guard also protects SetDnd, which dereferences _notificationSettings without a
            // check.
            if (_notificationSettings == null) { return; }

            // Writing the fields rather than the properties matters: each property setter would
            // send its value back to the server as a change.
            _generalNotificationsEnabled = _notificationSettings.GlobalEnabled;
            _messengerNotificationsEnabled = _notificationSettings.EnabledTypes.Contains(NotificationSettingsType.MESSENGER);
            _publicationsNotificationsEnabled = _notificationSettings.EnabledTypes.Contains(NotificationSettingsType.PUBLICATIONS);
            // The communal switch is backed by the UTILITY_BILLS notification type.
            _communalNotificationsEnabled = _notificationSettings.EnabledTypes.Contains(NotificationSettingsType.UTILITY_BILLS);

            RaisePropertyChanged(nameof(GeneralNotificationsEnabled));
            RaisePropertyChanged(nameof(MessengerNotificationsEnabled));
            RaisePropertyChanged(nameof(PublicationsNotificationsEnabled));
            RaisePropertyChanged(nameof(CommunalNotificationsEnabled));

            SetDnd();
        }

        /// <summary>
        /// Example: the user turns the switch on, so the field becomes true and the API is called.
        /// If OperationSucceeded is false, an alert is shown, the field goes back to false, and the
        /// change event makes the view flip the switch back.
        /// </summary>
        private async void TrySetGeneralNotifications(bool value)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                _generalNotificationsEnabled = value;
                var changeResult = await _notificationsApiService.ChangeGlobalNotificationSettings(value);
                if (!changeResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources("CouldnotChangeNotificationSettingsString");
                    // For a boolean toggle the previous value is always !value.
                    _generalNotificationsEnabled = !value;
                }
                // Raised on both success and failure so the view ends up showing the stored value.
                await RaisePropertyChanged(nameof(GeneralNotificationsEnabled));
            });
        }

        private async void TrySetMessengerNotifications(bool value)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                _messengerNotificationsEnabled = value;
                var changeResult = await _notificationsApiService.ChangeNotificationSettings(NotificationSettingsType.MESSENGER, value);
                if (!changeResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources("CouldnotChangeNotificationSettingsString");
                    _messengerNotificationsEnabled = !value;
                }
                await RaisePropertyChanged(nameof(MessengerNotificationsEnabled));
            });
        }

        private async void TrySetPublicationsNotifications(bool value)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                _publicationsNotificationsEnabled = value;
                var changeResult = await _notificationsApiService.ChangeNotificationSettings(NotificationSettingsType.PUBLICATIONS, value);
                if (!changeResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources("CouldnotChangeNotificationSettingsString");
                    _publicationsNotificationsEnabled = !value;
                }
                await RaisePropertyChanged(nameof(PublicationsNotificationsEnabled));
            });
        }

        private async void TrySetCommunalNotifications(bool value)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                _communalNotificationsEnabled = value;
                var changeResult = await _notificationsApiService.ChangeNotificationSettings(NotificationSettingsType.UTILITY_BILLS, value);
                if (!changeResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources("CouldnotChangeNotificationSettingsString");
                    _communalNotificationsEnabled = !value;
                }
                await RaisePropertyChanged(nameof(CommunalNotificationsEnabled));
            });
        }

        private void SetDnd()
        {
            // Set through the field to skip the property setter, which would immediately post the
            // settings back via EditDnDTime.
            _doNotDisturbEnabled = _notificationSettings.DoNotDisturb.Enabled;
            RaisePropertyChanged(nameof(DoNotDisturbEnabled));

            // From and To are added to a fixed date to get a concrete instant, which is converted
            // from the settings' Zone to the local zone. Example: 01:00 in a zone three hours
            // ahead of local becomes 22:00 on the previous day. Only TimeOfDay is sent back later,
            // so a shift of the date is harmless. An unknown zone id makes the conversion throw.
            DateTime fromTime = new DateTime(1970, 1, 2).Add(_notificationSettings.DoNotDisturb.From);
            DnDFromTime = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(fromTime, _notificationSettings.DoNotDisturb.Zone, TimeZoneInfo.Local.Id);

            DateTime toTime = new DateTime(1970, 1, 2).Add(_notificationSettings.DoNotDisturb.To);
            DnDToTime = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(toTime, _notificationSettings.DoNotDisturb.Zone, TimeZoneInfo.Local.Id);
        }

        /// <summary>
        /// This is the reverse of SetDnd. It sends the local times of day together with the local
        /// zone id, so the server always receives times in the zone that is named. On failure only
        /// an alert is shown and the local values stay as they are.
        /// </summary>
        public async Task EditDnDTime()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var changeResult = await _notificationsApiService.ChangeDnDSettings(DoNotDisturbEnabled,
                                                                                                   DnDFromTime.TimeOfDay,
                                                                                                   DnDToTime.TimeOfDay,
                                                                                                   TimeZoneInfo.Local.Id);
                if (!changeResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources("CouldnotChangeNotificationSettingsString");
                }
            });
        }

        private async Task<bool> CheckPushNotifications()
        {
            var result = await _pushNotificationTokenValidationService.CheckPushNotifications();
            if (!result.OperationSucceeded)
            {
                // result.Result carries the text or resource key describing the failure.
                await AsyncAlertFromResources(result.Result);
                return false;
            }

            return true;
        }

        private async Task CheckPushNotificationsSuccess()
        {
            await AsyncAlertFromResources("PushNotifications.Test.Success");
        }
    }
}
