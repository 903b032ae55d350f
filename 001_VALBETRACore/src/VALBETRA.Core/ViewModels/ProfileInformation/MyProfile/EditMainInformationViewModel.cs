/*
 * Lets the user edit their own profile on a working copy and then send it back through the profile
 * service. Initialize stores a clone of the service's profile in _profile and copies its fields
 * into bindable properties and two contact collections. Close compares those properties with the
 * copy to decide whether to offer saving, and Save writes them back into the copy and sends it.
 * Photo upload and removal go to the server at once and update both PhotoUrl and the copy's avatar
 * link. Contact items talk back through messenger messages, and account deletion and logout sit
 * behind confirmation callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Comparers;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models;
using VALBETRA.Core.Units.ProfileInformation.Models.Messages;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.ViewModels.ProfileInformation.MyProfile
{
	public class EditMainInformationViewModel : BaseFilePickerViewModel
	{
		private readonly IProfileService _profileService;
		private readonly IDeleteAccountService _deleteAccountService;
		private readonly ILogOutService _logOutService;

		/// <summary>
		/// Profile as last loaded or saved: the baseline for change detection, and the object Save
		/// fills in and sends.
		/// </summary>
		private Profile _profile;

		private string _photoUrl;
		private string _firstName;
		private string _lastName;
		private string _paternalName;
		private string _aboutMe;
		private string _birthdayString;
		private DateTime? _birthday;
		private Gender _gender;

		private bool _shouldScrollToBottom;

		/// <summary>
		/// Hold UserContactPOCO items the view edits; they are filled from UserContact models
		/// through HandleRange and share the contacts comparer instance.
		/// </summary>
		private RangedCollection<UserContactPOCO, UserContact> _phones = new RangedCollection<UserContactPOCO, UserContact>(UserContactsComparer.Instance);
		private RangedCollection<UserContactPOCO, UserContact> _emails = new RangedCollection<UserContactPOCO, UserContact>(UserContactsComparer.Instance);

		public EditMainInformationViewModel(
			IProfileService profileService,
			IDeleteAccountService deleteAccountService,
			ILogOutService logOutService)
		{
			_profileService = profileService;
			_deleteAccountService = deleteAccountService;
			_logOutService = logOutService;

			// Messenger tokens are kept in Subscriptions because an MvvmCross subscription ends
			// once its token is collected.
			Subscriptions.Add(Messenger.Subscribe<RemoveUserContactMessage>(msg => { RemoveContact(msg.UserContactPoco); }));
			Subscriptions.Add(Messenger.Subscribe<ChangePhoneTypeCommand>(msg => { ChangePhoneType(msg.UserContactPoco); }));

			// Each action is wrapped by the command service. Save runs SavePreCheck first,
			// DeletePhoto gets DeletePhotoError as its error handler, and account deletion and
			// logout get confirmation callbacks.
			CloseCommand = ServerCommandWrapperService.GetParallelCommand(Close);
			MaleGenderCommand = ServerCommandWrapperService.GetParallelCommand(MaleGender);
			FemaleGenderCommand = ServerCommandWrapperService.GetParallelCommand(FemaleGender);
			AddEmailCommand = ServerCommandWrapperService.GetParallelCommand(AddEmail);
			AddPhoneNumberCommand = ServerCommandWrapperService.GetParallelCommand(AddPhoneNumber);
			MainPhoneCommand = ServerCommandWrapperService.GetParallelCommand<UserContactPOCO>(MainPhone);
			WorkPhoneCommand = ServerCommandWrapperService.GetParallelCommand<UserContactPOCO>(WorkPhone);
			SaveCommand = ServerCommandWrapperService.GetWithBusyCommand(Save, SavePreCheck);
			ChangePhotoCommand = ServerCommandWrapperService.GetParallelCommand(ChangePhoto);
			OpenSinglePhotoCommand = ServerCommandWrapperService.GetParallelBlockedCommand(OpenSinglePhoto);
			DeletePhotoCommand = ServerCommandWrapperService.GetWithBusyCommand(DeletePhoto, null, DeletePhotoError, null);
			DeleteAccountCommand = ServerCommandWrapperService.GetWithBusyCommand(DeleteAccount, DeleteAccountConfirm);
			LogoutCommand = ServerCommandWrapperService.GetWithBusyCommand(Logout, LogoutConfirm);
		}

		public string PhotoUrl
		{
			get => _photoUrl;
			set => SetProperty(ref _photoUrl, value);
		}

		public string FirstName
		{
			get => _firstName;
			set => SetProperty(ref _firstName, value);
		}

		public string LastName
		{
			get => _lastName;
			set => SetProperty(ref _lastName, value);
		}

		public string PaternalName
		{
			get => _paternalName;
			set => SetProperty(ref _paternalName, value);
		}

		public string AboutMe
		{
			get => _aboutMe;
			set => SetProperty(ref _aboutMe, value);
		}


		public RangedCollection<UserContactPOCO, UserContact> Phones
		{
			get => _phones;
			set => SetProperty(ref _phones, value);
		}

		public RangedCollection<UserContactPOCO, UserContact> Emails
		{
			get => _emails;
			set => SetProperty(ref _emails, value);
		}

		public string BirthdayString
		{
			get => _birthdayString;
			set
			{
				SetProperty(ref _birthdayString, value);

				// Only exact dd.MM.yyyy text counts: "05.03.1990" gives 5 March 1990, while
				// "5.3.1990" or half-typed text gives null. The backing field is set directly so
				// the text the user is typing is not rewritten by the Birthday setter.
				if (DateTime.TryParseExact(value, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture,
						System.Globalization.DateTimeStyles.None, out var birthday) && birthday != DateTime.MinValue)
				{
					_birthday = birthday;
					RaisePropertyChanged(() => Birthday);
				}
				else
				{
					_birthday = null;
					RaisePropertyChanged(() => Birthday);
				}
			}
		}

		public DateTime? Birthday
		{
			get => _birthday;
			set
			{
				SetProperty(ref _birthday, value);
				// Writes the backing field instead of the BirthdayString setter, so the text is
				// not parsed again.
				_birthdayString = value?.ToString("dd.MM.yyy");
				RaisePropertyChanged(() => BirthdayString);
			}
		}

		public Gender Gender
		{
			get => _gender;
			set => SetProperty(ref _gender, value);
		}

		public bool ShouldScrollToBottom
		{
			get => _shouldScrollToBottom;
			set => SetProperty(ref _shouldScrollToBottom, value);
		}

		private ICommand DeletePhotoCommand { get; }
		public override IMvxAsyncCommand CloseCommand { get; }
		public ICommand MaleGenderCommand { get; }
		public ICommand FemaleGenderCommand { get; }
		public ICommand SaveCommand { get; }
		public ICommand ChangePhotoCommand { get; }
		public ICommand OpenSinglePhotoCommand { get; }
		public ICommand DeleteAccountCommand { get; }

		public ICommand LogoutCommand { get; }

		public ICommand AddEmailCommand { get; }
		public ICommand AddPhoneNumberCommand { get; }
		public ICommand MainPhoneCommand { get; }
		public ICommand WorkPhoneCommand { get; }


		/// <summary>
		/// The wrapper's result is not awaited; Initialize returns a completed task at once.
		/// </summary>
		public override Task Initialize()
		{
			ServerCommandWrapperService.ServerCommandWrapperParallel(() =>
			{
				// Does nothing when the service has no profile, leaving every field empty.
				_profile = _profileService.Profile?.Clone();
				if (_profile is null)
				{
					return;
				}

				PhotoUrl = _profile.AvatarLink;
				FirstName = _profile.Firstname;
				LastName = _profile.Lastname;
				PaternalName = _profile.PaternalName;
				AboutMe = _profile.AboutMe;
				Birthday = _profile.Birthday;
				Gender = _profile.Gender;

				// Contacts are split by Type; contacts of any other type are not shown, and Save
				// rebuilds the list from phones and emails alone.
				if (_profile.Contacts != null)
				{
					Phones.HandleRange(_profile.Contacts.Where(x => x.Type == UserContactType.PHONE));
					Emails.HandleRange(_profile.Contacts.Where(x => x.Type == UserContactType.EMAIL));
				}
			});
			return Task.FromResult(true);
		}


		/// <summary>
		/// Override of the file-picker hook; the picked photo is uploaded right away rather than
		/// held for Save.
		/// </summary>
		protected override Task PhotoTakenAsync(string url)
		{
			return SendPhotoToServer(url);
		}

		/// <summary>
		/// Phones are checked first; a contact in neither list is ignored.
		/// </summary>
		private void RemoveContact(UserContactPOCO contact)
		{
			if (Phones.Contains(contact))
			{
				Phones.Remove(contact);
			}
			else if (Emails.Contains(contact))
			{
				Emails.Remove(contact);
			}
		}

		/// <summary>
		/// Non-phone contacts are ignored. The picked option and this contact both go to
		/// MakeChoose.
		/// </summary>
		private void ChangePhoneType(UserContactPOCO contact)
		{
			if (contact.Type != UserContactType.PHONE)
			{
				return;
			}

			var items = new List<SelectorItem>
			{
				new SelectorItem{Text = GetText("Profile.Contacts.MainPhone"), Id = 0, Command = MainPhoneCommand},
				new SelectorItem{Text = GetText("Profile.Contacts.WorkPhone"), Id = 1, Command = WorkPhoneCommand}
			};
			UserInteractionService.Selector(items, selector => MakeChoose(selector, contact), GetText("Profile.Contacts.PhoneType.Title"), GetText("CancelString"));
		}

		private void WorkPhone(UserContactPOCO contact)
		{
			contact.PhoneType = PhoneType.WORK;
		}

		private void MainPhone(UserContactPOCO contact)
		{
			contact.PhoneType = PhoneType.MAIN;
		}

		/// <summary>
		/// SetProperty raises nothing when the value is already true, so the event is raised by
		/// hand to make the view scroll again on every added entry.
		/// </summary>
		private async void ScrollToBottom()
		{
			if (ShouldScrollToBottom)
			{
				await RaisePropertyChanged(() => ShouldScrollToBottom);
			}
			else
			{
				ShouldScrollToBottom = true;
			}
		}

		/// <summary>
		/// On failure an alert is shown and PhotoUrl keeps its old value. On success the new link
		/// is read back from the service's profile and stored in both PhotoUrl and the copy.
		/// </summary>
		private async Task SendPhotoToServer(string pathToPhoto)
		{
			await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
			{
				var result = await _profileService.UpdatePhoto(pathToPhoto);
				if (!result.OperationSucceeded)
				{
					await AsyncAlertFromResources("CouldntUpdatePhotoString");
					return;
				}

				PhotoUrl = _profileService.Profile?.AvatarLink;
				_profile.AvatarLink = _profileService.Profile?.AvatarLink;
			});
		}

		/// <summary>
		/// Returns true when nothing differs from _profile, which means there are no unsaved edits.
		/// The avatar is not compared.
		/// </summary>
		private bool CheckEditing()
		{
			return _profile?.Gender == Gender &&
				   _profile?.Firstname == FirstName &&
				   _profile?.Lastname == LastName &&
				   _profile?.PaternalName == PaternalName &&
				   _profile?.AboutMe == AboutMe &&
				   CheckContacts() &&
				   CheckBirthday();
		}

		/// <summary>
		/// Blank entries are ignored on the editing side, and only Value strings are compared, so
		/// Type and PhoneType play no part. For example, a blank phone plus phone "123" and email
		/// "a@x" give the list ["123", "a@x"].
		/// </summary>
		private bool CheckContacts()
		{
			var currentIsEmpty = _profile?.Contacts is null || !_profile.Contacts.Any();
			var allIsEmpty = Phones.All(x => string.IsNullOrWhiteSpace(x.Value)) && Emails.All(x => string.IsNullOrWhiteSpace(x.Value));
			if (currentIsEmpty && allIsEmpty)
			{
				return true;
			}

			// One side has contacts and the other has none.
			if (currentIsEmpty != allIsEmpty)
			{
				return false;
			}

			var lists = Phones.Where(x => !string.IsNullOrWhiteSpace(x.Value)).Select(x => x.Value).ToList();
			lists.AddRange(Emails.Where(x => !string.IsNullOrWhiteSpace(x.Value)).Select(x => x.Value));

			return _profile.Contacts.Select(x => x.Value).UnorderedEqual(lists);
		}

		/// <summary>
		/// Only year, month and day are compared, so a stored midday UTC time against a picked
		/// midnight on the same date counts as unchanged.
		/// </summary>
		private bool CheckBirthday()
		{
			if (_profile?.Birthday is null && !Birthday.HasValue)
			{
				return true;
			}

			// Exactly one side has a date.
			if ((_profile?.Birthday is null) != !Birthday.HasValue)
			{
				return false;
			}

			if (_profile?.Birthday?.Year == Birthday?.Year &&
				_profile.Birthday.Value.Month == Birthday.Value.Month &&
				_profile.Birthday.Value.Day == Birthday.Value.Day)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns false and changes nothing when removal fails; on success clears the link in both
		/// places.
		/// </summary>
		private async Task<bool> DeletePhoto()
		{
			var result = await _profileService.RemovePhoto();
			if (!result.OperationSucceeded)
			{
				return false;
			}

			PhotoUrl = string.Empty;
			_profile.AvatarLink = string.Empty;
			return true;
		}

		private async Task DeletePhotoError()
		{
			await AsyncAlertFromResources(GetText("CouldntRemovePhotoString"));
		}

		/// <summary>
		/// With no edits the view closes at once. With edits the user is asked: "yes" runs
		/// SaveCommand, which checks the names and closes only if saving succeeds, while "no"
		/// closes and drops the edits.
		/// </summary>
		private async Task Close()
		{
			var isNeedConfirm = !CheckEditing();
			if (isNeedConfirm)
			{
				isNeedConfirm = await UserInteractionService.ConfirmAsync(GetText("Profile.YouHaveEditedInformation"), string.Empty, GetText("YesString"), GetText("NoString"));
			}

			if (isNeedConfirm)
			{
				SaveCommand.Execute(null);
			}
			else
			{
				await NavigationService.Close(this);
			}
		}

		private void MaleGender()
		{
			Gender = Gender.MALE;
		}

		private void FemaleGender()
		{
			Gender = Gender.FEMALE;
		}

		/// <summary>
		/// New entries start blank, and blank entries are skipped by CheckContacts and Save, so an
		/// unused addition is not an edit.
		/// </summary>
		private void AddEmail()
		{
			Emails.Add(new UserContactPOCO { Type = UserContactType.EMAIL });
			ScrollToBottom();
		}

		/// <summary>
		/// New phones default to MAIN.
		/// </summary>
		private void AddPhoneNumber()
		{
			Phones.Add(new UserContactPOCO { Type = UserContactType.PHONE, PhoneType = PhoneType.MAIN });
			ScrollToBottom();
		}

		private async Task Save()
		{
			// Moving to midday before converting to UTC keeps the calendar date for offsets up to
			// 12 hours. For a parsed (unspecified, treated as local) 5 March 00:00 at UTC+3, a
			// plain conversion gives 4 March 21:00 UTC, while the shifted one gives 5 March 09:00
			// UTC.
			if (Birthday != _profile.Birthday)
			{
				_profile.Birthday = Birthday?.AddHours(12).ToUniversalTime();
			}

			_profile.Gender = Gender;
			_profile.Firstname = FirstName;
			_profile.Lastname = LastName;
			_profile.PaternalName = PaternalName;
			_profile.AboutMe = AboutMe;

			// Contacts are replaced as a whole and blank values are dropped. Phones keep their
			// PhoneType; emails carry none.
			var lists = Phones.Where(x => !string.IsNullOrWhiteSpace(x.Value)).Select(x => new UserContact { Type = x.Type, Value = x.Value, PhoneType = x.PhoneType}).ToList();
			lists.AddRange(Emails.Where(x => !string.IsNullOrWhiteSpace(x.Value)).Select(x => new UserContact { Type = x.Type, Value = x.Value }));
			_profile.Contacts = lists;
			
			var response = await _profileService.UpdateProfile(_profile);
			// On failure the server's message is shown and the view stays open with the edits.
			if (!response.OperationSucceeded)
			{
				await AsyncAlertFromResources(response.Result);
				return;
			}

			await NavigationService.Close(this);
		}

		/// <summary>
		/// First and last names are required and the paternal name is optional; the first failing
		/// check shows its alert and stops.
		/// </summary>
		private async Task<bool> SavePreCheck()
		{
			if (string.IsNullOrWhiteSpace(FirstName))
			{
				await AsyncAlertFromResources(GetText("NameCanNotBeEmptyString"));
				return false;
			}

			if (string.IsNullOrWhiteSpace(LastName))
			{
				await AsyncAlertFromResources(GetText("LastNameCanNotBeEmptyString"));
				return false;
			}

			return true;
		}

		private void ChangePhoto()
		{
			// With no photo there is nothing to show or delete, so the picker opens directly.
			if (string.IsNullOrEmpty(PhotoUrl))
			{
				OpenPickerCommand.Execute(null);
				return;
			}


			var items = new List<SelectorItem>
			{
				new SelectorItem{Text = GetText("SelectNewPhotoString"), Id = 0, Command = OpenPickerCommand},
				new SelectorItem{Text = GetText("ShowPhotoString"), Id = 1, Command = OpenSinglePhotoCommand},
				new SelectorItem{Text = GetText("DeletePhotoString"), Id = 2, Command = DeletePhotoCommand},
			};
			UserInteractionService.Selector(items, selector => MakeChoose(selector, null), GetText("ChooseActionString"), GetText("CancelString"));
		}

		private async Task OpenSinglePhoto()
		{
			if (string.IsNullOrEmpty(PhotoUrl))
			{
				return;
			}

			// Passes the current link to the full-screen viewer.
			await NavigationService.Navigate<FullScreenPhotoViewModel, ViewModelParameter>(new ViewModelParameter(PhotoUrl));
		}

		/// <summary>
		/// Only failure is handled here, with an alert.
		/// </summary>
		private async Task DeleteAccount()
		{
			var result = await _deleteAccountService.DeleteAccount();
			if (!result.OperationSucceeded)
			{
				await AsyncAlertFromResources(GetText(result.Result));
			}
		}

		/// <summary>
		/// Asks twice; cancelling either prompt stops the deletion.
		/// </summary>
		private async Task<bool> DeleteAccountConfirm()
		{
			if (!await UserInteractionService.ConfirmAsync(GetText("Profile.DeleteAccount.FirstConfirmDescription"), string.Empty, GetText("DeleteString"), GetText("CancelString")))
			{
				return false;
			}

			if (!await UserInteractionService.ConfirmAsync(GetText("Profile.DeleteAccount.SecondConfirmDescription"), string.Empty, GetText("DeleteString"), GetText("CancelString")))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Logs the type and method name before handing over to the logout service.
		/// </summary>
		private async Task Logout()
		{
			Logger.LogInformation($"{GetType()} Method = {nameof(Logout)}");
			await _logOutService.Logout();
		}

		/// <summary>
		/// Returns whether the user agreed to log out.
		/// </summary>
		private async Task<bool> LogoutConfirm()
		{
			return await UserInteractionService.ConfirmAsync(GetText("LogoutDescriptionString"), string.Empty, GetText("YesString"), GetText("NoString"));
		}
	}
}
