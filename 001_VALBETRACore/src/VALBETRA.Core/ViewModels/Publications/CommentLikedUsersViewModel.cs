/*
 * Shows the users who liked one comment as a paged list, and opens a tapped user's profile.
 * Prepare stores the comment id, and every page request sends it to the comments API.
 * FillItemsSourceTask loads page 0 and replaces the list, while LoadMore appends the pages after
 * it. Both wait on the base class's Blocker before touching CurrentPage, ItemsSource and
 * CanLoadMore, and release it when done. EmptyData.State decides whether an empty screen shows the
 * no-connection view or the empty-list view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Publications
{
	public class CommentLikedUsersViewModel : BaseListViewModel
	{
		private readonly ICommentsApiService _commentsApiService;
		private readonly IUserFetchService _userFetchService;
		private readonly IProfileService _profileService;

		/// <summary>
		/// Comment id taken from the navigation parameter; Prepare must set it before any load,
		/// since every page request passes it.
		/// </summary>
		private string _commentId;

		public override string Title => GetText("Publications.Comments.LikedUsersTitle");
		/// <summary>
		/// Typed view of the base ItemsSource that LoadMore appends to, so it is only usable once
		/// FillItemsSourceTask has built the collection.
		/// </summary>
		public MvxObservableCollection<CommentedUserPOCO> ManagedItemsSource 
		{ 
			get => ItemsSource as MvxObservableCollection<CommentedUserPOCO>;
		}
		public ICommand OpenProfileCommand { get; }

		public CommentLikedUsersViewModel(ICommentsApiService commentsApiService, IUserFetchService userFetchService, IProfileService profileService)
		{
			_commentsApiService = commentsApiService;
			_userFetchService = userFetchService;
			_profileService = profileService;
			OpenProfileCommand = ServerCommandWrapperService.GetParallelCommand<CommentedUserPOCO>(OpenProfile);
			EmptyData = new EmptyData(InternetEmptyViewType.CommentedUsers);
		}

		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);
			_commentId = parameter.Deserialize<string>();
		}

		#region -- Private helpers --

		protected override Task ReloadData()
		{
			return Initialize();
		}

		protected override async Task FillItemsSourceTask()
		{
			await Blocker.WaitAsync().ConfigureAwait(false);
			IsLoading = true;
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				// A refresh always asks for page 0 with CurrentLimit entries, so paging restarts
				// from the top.
				var usersResponse = await _commentsApiService.GetCommentedUsers(_commentId, 0, CurrentLimit);
				if (!usersResponse.OperationSucceeded)
				{
					// A failed refresh keeps any list already shown; only an empty screen switches
					// to the no-connection view.
					if (ItemsSource is null || ItemsSource.Count == 0)
					{
						EmptyData.State = EmptyViewState.NoInternetConnection;
					}

					return;
				}

				// Reset only after a successful response, so a failed request leaves the paging
				// position as it was.
				CurrentPage = 0;

				if (usersResponse.Result is null || usersResponse.Result.Content.Count == 0)
				{
					// An empty result clears the existing list in place and shows the empty-list
					// view, leaving CanLoadMore unchanged.
					ItemsSource?.Clear();
					EmptyData.State = EmptyViewState.EmptyList;
					return;
				}

				EmptyData.State = EmptyViewState.None;
				// Replaces the collection rather than filling the old one, wrapping each API item
				// in a CommentedUserPOCO; CurrentPage then becomes 1, the page the next LoadMore
				// requests.
				ItemsSource = new MvxObservableCollection<CommentedUserPOCO>(usersResponse.Result.Content.Select(x => new CommentedUserPOCO(x)));
				CurrentPage++;
				// A full page means more may follow: with CurrentLimit 20, a 20-user page keeps
				// CanLoadMore true and a 13-user page sets it false.
				CanLoadMore = usersResponse.Result.Content.Count >= CurrentLimit;
			});
			IsLoading = false;
			Blocker.Release();
		}

		protected override async Task LoadMore()
		{
			await Blocker.WaitAsync().ConfigureAwait(false);
			IsMoreLoading = true;
			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				// Checked only after the Blocker is held, so it sees the value left by a fill that
				// has just finished.
				if (!CanLoadMore)
					return;

				// Asks for the page at CurrentPage, which is 1 after the first fill, then 2, 3 and
				// so on.
				var usersResponse = await _commentsApiService.GetCommentedUsers(_commentId, CurrentPage, CurrentLimit);
				if (!usersResponse.OperationSucceeded)
				{
					return;
				}

				// An empty page leaves CurrentPage and CanLoadMore unchanged, so the next scroll
				// asks for the same page again.
				if (usersResponse.Result is null || usersResponse.Result.Content.Count == 0)
				{
					return;
				}

				CurrentPage++;
				ManagedItemsSource.AddRange(usersResponse.Result.Content.Select(x => new CommentedUserPOCO(x)));
				CanLoadMore = usersResponse.Result.Content.Count >= CurrentLimit;
			});
			IsMoreLoading = false;
			Blocker.Release();
		}

		private async Task OpenProfile(CommentedUserPOCO member)
		{
			// A null member or one without an id does nothing.
			if (string.IsNullOrEmpty(member?.Id))
			{
				return;
			}

			var profile = _profileService.Profile;
			// The signed-in user's own entry navigates with the locally held profile and skips the
			// network fetch.
			if (profile != null && profile.Id == member.Id)
			{
				await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(profile.ToUserParameter()));
				return;
			}

			// Fetches just this one id; on failure an alert from resources is shown and no
			// navigation happens.
			var response = await _userFetchService.FetchProfilesAsync(new System.Collections.Generic.List<string> { member.Id });
			if (!response.OperationSucceeded)
			{
				await AsyncAlertFromResources("CouldntGetUserProfile", "");
				return;
			}

			// Opens the user screen with the first profile the fetch returned.
			await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(new UserProfileViewModelParameter(response.Result.FirstOrDefault())));
		}

		#endregion
	}
}
