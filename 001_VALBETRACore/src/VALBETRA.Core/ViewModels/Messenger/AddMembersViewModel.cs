/*
 * Lets the user pick people from the cached user list, either to start a chat or to add them to an
 * existing conversation. Prepare reads the navigation parameter (operation type, conversation id,
 * existing member ids) and sets the title. Initialize then loads the users, leaves out current
 * members when editing, and keeps a list in _users that Search filters into a fresh ItemsSource.
 * Selection toggles are copied onto the matching entry in _users. CreateGroup reads that list to
 * add members, open a one-to-one chat or move on to group creation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Messenger.Models.ViewModelParameters;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Users;
using VALBETRA.Core.Units.Users.Comparers;
using VALBETRA.Core.Units.Users.Models.POCO;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Messenger
{
	public class AddMembersViewModel : BaseViewModel
	{
		private readonly IUsersCacheService _usersCacheService;
		private readonly IConversationCacheService _conversationCacheService;
		private readonly IConversationMembersOperationService _conversationMembersOperationService;

		/// <summary>
		/// Candidate list that search and selection work from; it stays null until Initialize finds
		/// users, so Search and CreateGroup stop early before that.
		/// </summary>
		private List<UserPOCO> _users;
		private OperationType _operationType;

		private string _conversationId;
		private List<string> _existingUserIds;

		private EmptyViewState _emptyViewState;
		private RangedCollection<UserPOCO, UserView> _itemsSource;
		private string _searchQuery;

		public AddMembersViewModel(
			IUsersCacheService usersCacheService,
			IConversationCacheService conversationCacheService,
			IConversationMembersOperationService conversationMembersOperationService)
		{
			_usersCacheService = usersCacheService;
			_conversationCacheService = conversationCacheService;
			_conversationMembersOperationService = conversationMembersOperationService;
			SelectionChangedCommand = ServerCommandWrapperService.GetParallelCommand<UserPOCO>(SelectionChanged);
			CreateGroupCommand = ServerCommandWrapperService.GetParallelCommand(CreateGroup);
		}

		public EmptyViewState EmptyViewState
		{
			get => _emptyViewState;
			set => SetProperty(ref _emptyViewState, value);
		}

		public RangedCollection<UserPOCO, UserView> ItemsSource
		{
			get => _itemsSource;
			set => SetProperty(ref _itemsSource, value);
		}

		public string SearchQuery
		{
			get => _searchQuery;
			set
			{
				// The list is rebuilt as soon as the query changes; the asynchronous Search call
				// is not awaited here.
				SetProperty(ref _searchQuery, value);
				Search(value);
			}
		}

		public ICommand SelectionChangedCommand { get; }

		public ICommand CreateGroupCommand { get; }

		#region -- Overrides --

		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);
			var data = parameter.Deserialize<AddGroupMembersParameter>();
			_operationType = data!.OperationType;
			_conversationId = data.ConversationId;
			_existingUserIds = data.UserIds;
			SetTitles();
		}

		public override async Task Initialize()
		{
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				var users = await _usersCacheService.GetUsersForGroupCreation();                
				if (users == null || users.Count == 0)
				{
					EmptyViewState = EmptyViewState.EmptyList;
					return;
				}
				
				EmptyViewState = EmptyViewState.None;

				// In Edit mode, users already in the conversation are excluded, e.g. cached ids A,
				// B, C with existing id B leave A and C.
				if (_operationType == OperationType.Edit && _existingUserIds != null)
				{
					users = users.Where(x => !_existingUserIds.Contains(x.Id)).ToList();
				}
				
				ItemsSource = new RangedCollection<UserPOCO, UserView>(users, UserComparer.Instance);
				// _users is built from the items of the new ItemsSource, so later searches and
				// selection lookups use this list rather than the raw service result.
				_users = ItemsSource.ToList();
			});
		}

		#endregion

		#region -- Private helpers --

		private void SetTitles()
		{
			Title = _operationType == OperationType.Create
				? GetText("CreateChatTitle")
				: GetText("AddMembersTitle");
		}
		
		private async void Search(string value)
		{
			if (_users == null)
			{
				return;
			}

			await ServerCommandWrapperService.ServerCommandWrapperParallel(() =>
			{
				// An empty or null query restores the whole list instead of filtering.
				if (string.IsNullOrEmpty(value))
				{
					ItemsSource = new RangedCollection<UserPOCO, UserView>(_users, UserComparer.Instance);
					return Task.FromResult(false);
				}


				// Case-insensitive substring match on last, first or paternal name; a null name
				// part never matches, e.g. query "iv" matches last name "Ivanov".
				var filteredUsers = _users.Where(x => 
						(x.LastName?.ToLower().Contains(value.ToLower()) ?? false)
						|| (x.FirstName?.ToLower().Contains(value.ToLower()) ?? false)
						|| (x.PaternalName?.ToLower().Contains(value.ToLower()) ?? false)
				);
				ItemsSource = new RangedCollection<UserPOCO, UserView>(filteredUsers, UserComparer.Instance);
				return Task.FromResult(true);
			});
		}

		private void SelectionChanged(UserPOCO user)
		{
			// The tapped item is toggled, then the flag is copied onto the entry with the same Id
			// in _users, because CreateGroup reads the selection only from _users; with no match,
			// only the tapped item changes.
			user.IsSelected = !user.IsSelected;
			var userToChange = _users.FirstOrDefault(x => x.Id == user.Id);
			if (userToChange == null)
			{
				return;
			}

			userToChange.IsSelected = user.IsSelected;
		}

		private async Task CreateGroup()
		{
			// With no users loaded or nobody selected, an alert is shown and nothing else happens.
			if (_users == null || !_users.Any(x => x.IsSelected))
			{
				await AsyncAlertFromResources(GetText("ChooseUsersString"));
				return;
			}

			var selectedUsers = _users.Where(x => x.IsSelected).ToList();

			if (_operationType == OperationType.Edit)
			{
				// Request
				await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
				{
					var addResult = await _conversationMembersOperationService.AddConversationMember(
						selectedUsers.Select(x => x.Id).ToList(), _conversationId);
					// If adding fails, the screen stays open after the alert; only success closes
					// it.
					if (!addResult)
					{
						await AsyncAlertFromResources(GetText("CouldntAddUsers"));
						return;
					}

					await NavigationService.Close(this);
				});
				return;
			}
			// CreateChat (add)
			if (selectedUsers.Count == 1)
			{
				// In Create mode with exactly one selected user, the personal conversation with
				// that user is opened instead of creating a group.
				var conversationId = await _conversationCacheService.GetPersonalConversationId(selectedUsers.FirstOrDefault()?.Id!);
				await NavigationService.Navigate<ChatViewModel, ViewModelParameter>(
					new ViewModelParameter(
						new ChatParameter
						{
							ConversationId = conversationId, 
							MemberId = selectedUsers.FirstOrDefault()?.Id!,
							IsNavigationToMain = true
						}
					)
				);
				return;
			}
			
			// Two or more selected users are passed on to the group-creation screen.
			await NavigationService.Navigate<CreateChatViewModel, ViewModelParameter>(
				new ViewModelParameter(
					new CreateGroupViewModelParameter
					{
						SelectedUsers = selectedUsers
					}
				)
			);
		}

		#endregion
	}
}
