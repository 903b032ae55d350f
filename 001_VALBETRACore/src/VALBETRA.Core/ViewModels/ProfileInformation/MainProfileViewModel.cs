/*
 * Drives the profile screen: it fills the name, photo, about text and contact list from the
 * profile service, and loads the user's transport list from the server, tracking a visibility
 * state for each block. The constructor subscribes to hub events for profile changes and transport
 * updates, and OnDestroy removes the same handlers, so the two must stay paired. Commands are
 * built once through the command wrapper, and most of them navigate to other view models, some
 * after fetching data they pass on as a parameter. Initialize and SyncData both run LoadTransport,
 * which uses the Loading state to avoid overlapping loads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Comparers;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Core.ViewModels.ProfileInformation.MyProfile;
using VALBETRA.Core.ViewModels.ProfileInformation.PrivacySettings;
using VALBETRA.Core.ViewModels.ProfileInformation.UserTransport;
using MvvmCross.Navigation;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters;
using VALBETRA.Core.ViewModels.ProfileInformation.ApplicationInformation;
using VALBETRA.Core.ViewModels.ProfileInformation.Password;

namespace VALBETRA.Core.ViewModels.ProfileInformation
{
	public class MainProfileViewModel : BaseViewModel
	{
		private readonly IProfileService _profileService;
		private readonly INotificationSettingsApiService _notificationSettingsApiService;
		private readonly IPrivacyApiService _privacyApiService;
		private readonly IUserTransportService _userTransportService;
		private string _photoUrl;
		private string _fullName;
		private string _additionalInformation;
		private ProfileSelectorViewType _profileSelectorViewType;
		private RangedCollection<UserContactPOCO, UserContact> _userContacts;
		private RangedCollection<UserTransportPOCO, Transport> _userTransport;
		private ProfileInformationVisibility _contactsVisibility;
		private ProfileInformationVisibility _transportVisibility;

		public MainProfileViewModel(IProfileService profileService, INotificationSettingsApiService notificationSettingsApiService,
			IPrivacyApiService privacyApiService, IUserTransportService userTransportService)
		{
			_profileService = profileService;
			_notificationSettingsApiService = notificationSettingsApiService;
			_privacyApiService = privacyApiService;
			_userTransportService = userTransportService;
			
			// These handlers stay attached for the instance's lifetime and are removed in
			// OnDestroy; without that, the hub would keep calling into a destroyed view model.
			NotificationHubService.OnProfileChanged += ProfileChanged;
			NotificationHubService.OnUpdateTransport += HandleTransports;
			
			EditProfileCommand = ServerCommandWrapperService.GetParallelCommand(OpenEditProfile);
			// These two fetch data before navigating and return a bool success flag. Each is
			// paired with a method that shows a failure alert.
			ShowNotificationsCommand = ServerCommandWrapperService.GetWithBusyCommand(ShowNotifications, null, ShowNotificationsError);
			ShowPrivacyCommand = ServerCommandWrapperService.GetWithBusyCommand(ShowPrivacyPolicy, null, ShowPrivacyPolicyError);
			ChangePasswordCommand = ServerCommandWrapperService.GetParallelCommand(ChangePassword);
			ShowApplicationInfoCommand = ServerCommandWrapperService.GetParallelCommand(ShowApplicationInfo);
			SelectedViewTypeChangedCommand = ServerCommandWrapperService.GetParallelCommand<ProfileSelectorViewType>(SelectedViewTypeChanged);
			
			AddTransportCommand = ServerCommandWrapperService.GetParallelCommand(AddTransport);
			TransportSelectedCommand = ServerCommandWrapperService.GetParallelCommand<UserTransportPOCO>(TransportSelected);
			TransportMenuCommand = ServerCommandWrapperService.GetParallelCommand<UserTransportPOCO>(TransportMenu);
			DeleteTransportCommand = ServerCommandWrapperService.GetParallelCommand<UserTransportPOCO>(DeleteTransport);
			ReloadTransportCommand = ServerCommandWrapperService.GetParallelCommand(LoadTransport);
			
			OpenSinglePhotoCommand = ServerCommandWrapperService.GetParallelBlockedCommand(OpenSinglePhoto);
		}
		
		public string PhotoUrl
		{
			get => _photoUrl;
			set => SetProperty(ref _photoUrl, value);
		}

		public string FullName
		{
			get => _fullName;
			set => SetProperty(ref _fullName, value);
		}

		public string AdditionalInformation
		{
			get => _additionalInformation;
			set => SetProperty(ref _additionalInformation, value);
		}

		public ProfileSelectorViewType ProfileSelectorViewType
		{
			get => _profileSelectorViewType;
			set => SetProperty(ref _profileSelectorViewType, value);
		}

		public RangedCollection<UserContactPOCO, UserContact> UserContacts
		{
			get => _userContacts;
			set => SetProperty(ref _userContacts, value);
		}

		public RangedCollection<UserTransportPOCO, Transport> UserTransport
		{
			get => _userTransport;
			set => SetProperty(ref _userTransport, value);
		}

		public ProfileInformationVisibility ContactsVisibility
		{
			get => _contactsVisibility;
			set => SetProperty(ref _contactsVisibility, value);
		}

		public ProfileInformationVisibility TransportVisibility
		{
			get => _transportVisibility;
			set => SetProperty(ref _transportVisibility, value);
		}
		#region Commands
		
		public ICommand EditProfileCommand { get; }
		
		public ICommand ShowNotificationsCommand { get; }
		
		public ICommand ShowPrivacyCommand { get; }
		
		public ICommand ChangePasswordCommand { get; }
		
		public ICommand ShowApplicationInfoCommand { get; }
		
		public ICommand SelectedViewTypeChangedCommand { get; }
		
		public ICommand AddTransportCommand { get; }
		
		public ICommand TransportSelectedCommand { get; }
		
		public ICommand TransportMenuCommand { get; }
		
		public ICommand DeleteTransportCommand { get; }
		
		public ICommand ReloadTransportCommand { get; }
		
		public ICommand OpenSinglePhotoCommand { get; }
		#endregion
		/// <summary>
		/// Profile fields are read synchronously from the service, and only transport needs a
		/// server round trip.
		/// </summary>
		public override async Task Initialize()
		{
			SetProfile();
			await LoadTransport();
		}
		private void ProfileChanged(object sender, EventArgs e)
		{
			SetProfile();
		}

		/// <summary>
		/// When the service has no profile yet, the previous values are kept unchanged. A null
		/// Contacts list becomes an empty one, so the login contact is still added at index 0.
		/// </summary>
		private void SetProfile()
		{
			var profile = _profileService.Profile;
			if (profile == null)
				return;
			PhotoUrl = profile.AvatarLink;
			// A missing part leaves a stray space: Firstname "Ann" with a null Lastname gives "Ann
			// ".
			FullName = $"{profile.Firstname} {profile.Lastname}";
			AdditionalInformation = profile.AboutMe;
			var contacts = profile.Contacts?.Clone() ?? new List<UserContact>();
			contacts.Insert(0, new UserContact()
			{
				PhoneType = PhoneType.LOGIN,
				Type = UserContactType.PHONE,
				Value = profile.Login
			});
			ContactsVisibility = ProfileInformationVisibility.Visible;
			// A new collection replaces the old one rather than being updated, so the view rebinds
			// through the property change.
			UserContacts = new RangedCollection<UserContactPOCO, UserContact>(contacts, UserContactsComparer.Instance);
		}

		private async Task OpenEditProfile()
		{
			await NavigationService.Navigate<EditMainInformationViewModel>();
		}

		private async Task<bool> ShowPrivacyPolicy()
		{
			var result = await _privacyApiService.GetPrivacy();
			// Fewer than three privacy entries is treated like a failed request, so the settings
			// screen is not opened with a partial list.
			if (!result.OperationSucceeded || result.Result == null || result.Result.Count < 3)
			{
				return false;
			}

			await NavigationService.Navigate<PrivacySettingsViewModel, ViewModelParameter>(new ViewModelParameter(result.Result));
			return true;
		}

		private async Task ShowPrivacyPolicyError()
		{
			await AsyncAlertFromResources(LocalizableStrings.CouldntGetPrivacySettings);
		}
		
		private async Task<bool> ShowNotifications()
		{
			var result = await _notificationSettingsApiService.GetNotificationSettings();
			// Unlike the privacy path, a successful response is passed on without a null or count
			// check.
			if (!result.OperationSucceeded)
			{
				return false;
			}

			await NavigationService.Navigate<NotificationSettingsViewModel, ViewModelParameter>(
				new ViewModelParameter(result.Result));
			return true;
		}

		private async Task ShowNotificationsError()
		{
			await AsyncAlertFromResources(LocalizableStrings.CouldnotGetNotificationSettingsString);
		}
		
		private async Task ChangePassword()
		{
			await NavigationService.Navigate<ChangePasswordViewModel>();
		}

		private async Task ShowApplicationInfo()
		{
			await NavigationService.Navigate<ApplicationInformationViewModel>();
		}
		
		private void SelectedViewTypeChanged(ProfileSelectorViewType value)
		{
			ProfileSelectorViewType = value;
		}
		/// <summary>
		/// A resync refreshes only transport. Profile fields update through the ProfileChanged
		/// event instead.
		/// </summary>
		protected override async Task SyncData()
		{
			await LoadTransport();
		}
		
		private async Task LoadTransport()
		{
			// This guards against re-entry: a second call during a load returns at once. It only
			// works while the list is empty, because Loading is set only in that case.
			if (TransportVisibility == ProfileInformationVisibility.Loading) return;
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				// The spinner state is used only for an empty list. When items are already shown,
				// the refresh happens in place.
				if (UserTransport == null || UserTransport.Count == 0)
				{
					TransportVisibility = ProfileInformationVisibility.Loading;
				}

				var result = await _userTransportService.GetUserTransportFromServer();
				if (!result.OperationSucceeded)
				{
					// A failed refresh keeps existing items on screen. The error state is shown
					// only when nothing had been loaded.
					if (UserTransport == null || UserTransport.Count == 0)
					{
						TransportVisibility = ProfileInformationVisibility.ErrorLoading;
					}

					return;
				}

				if (result.Result.Count == 0)
				{
					TransportVisibility = ProfileInformationVisibility.Empty;
				}
				else
				{
					TransportVisibility = ProfileInformationVisibility.Visible;
				}

				UserTransport = new RangedCollection<UserTransportPOCO, Transport>(result.Result, UserTransportComparer.Instance);
			});
			// Loading can only survive here if the body stopped before reaching its success or
			// failure branch. Turning it into ErrorLoading keeps the block from showing a spinner
			// indefinitely.
			if(TransportVisibility == ProfileInformationVisibility.Loading)
			{
				TransportVisibility = ProfileInformationVisibility.ErrorLoading;
			}
		}
		
		/// <summary>
		/// Hub updates arrive one transport at a time. The wrapper call is not awaited, so the
		/// event handler returns before the update is applied. Visibility switches to Visible even
		/// from Empty or ErrorLoading. A null list is created from the single item; otherwise the
		/// item is passed to HandleRange on the existing collection.
		/// </summary>
		private void HandleTransports(object sender, Transport transport)
			{
			ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
				{
					TransportVisibility = ProfileInformationVisibility.Visible;
					if (UserTransport == null)
					{
						UserTransport = new RangedCollection<UserTransportPOCO, Transport>(new[] { transport },
							UserTransportComparer.Instance);
						return;
					}

					await UserTransport.HandleRange(new[] { transport });
				});
			}
		
		private async Task AddTransport()
		{
			await NavigationService.Navigate<EditUserTransportViewModel, ViewModelParameter>(new ViewModelParameter(new TransportParameter()
			{
				OperationType = OperationType.Create
			}));
		}

		private async Task TransportSelected(UserTransportPOCO userTransport)
		{
			await NavigationService.Navigate<EditUserTransportViewModel, ViewModelParameter>(new ViewModelParameter(new TransportParameter()
			{
				UserTransport = userTransport,
				OperationType = OperationType.Edit
			}));
		}

		/// <summary>
		/// Builds a one-entry action sheet whose Delete entry carries DeleteTransportCommand. The
		/// chosen selector is handed to MakeChoose together with the tapped transport.
		/// </summary>
		private void TransportMenu(UserTransportPOCO userTransport)
		{
			var actions = new List<SelectorItem>
			{
				new SelectorItem()
				{
					Text = GetText(LocalizableStrings.DeleteString),
					Id = (int) SelectorMenuProfileInformationItem.Delete,
					Command = DeleteTransportCommand
				}
			};
			UserInteractionService.Selector(
				actions, selector =>
				{
					MakeChoose(selector, userTransport);
				}, GetText("SelectActionString"), GetText("CancelString"));
		}
		
		/// <summary>
		/// On failure, result.Result is passed to AsyncAlertFromResources as the text to show. The
		/// item is removed locally only after the server reports success, and removing the last
		/// item switches the block to the Empty state.
		/// </summary>
		private async Task DeleteTransport(UserTransportPOCO userTransport)
		{
			var result = await _userTransportService.DeleteTransport(userTransport.Id);
			if (!result.OperationSucceeded)
			{
				await AsyncAlertFromResources(result.Result);
				return;
			}

			UserTransport.Remove(userTransport);
			if (UserTransport.Count == 0)
			{
				TransportVisibility = ProfileInformationVisibility.Empty;
			}
		}

		private async Task OpenSinglePhoto()
		{
			// Without a photo URL there is nothing to open, so tapping an empty avatar does
			// nothing.
			if (string.IsNullOrEmpty(PhotoUrl)) return;
			await NavigationService.Navigate<FullScreenPhotoViewModel, ViewModelParameter>(new ViewModelParameter(PhotoUrl));
		}
		
		/// <summary>
		/// Removes exactly the two handlers added in the constructor.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
			NotificationHubService.OnProfileChanged -= ProfileChanged;
			NotificationHubService.OnUpdateTransport -= HandleTransports;
		}
	}
}
