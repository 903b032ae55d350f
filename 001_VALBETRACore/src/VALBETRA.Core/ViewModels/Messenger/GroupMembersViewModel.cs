/*
 * Shows a conversation's members as a paged, searchable list and lets the user open a member's
 * profile, remove a member or add members. Prepare stores the conversation id, admin flag and
 * conversation type, and every later API call and hub-event check uses them. Initialize, the
 * SearchQuery setter and a matching group-members-changed hub event each reload the first page,
 * and LoadMore appends later pages. All of these loads take Blocker first, so they run one at a
 * time. The hub subscription made in the constructor is removed in OnDestroy.
 */
namespace VALBETRA.Core.ViewModels.Messenger;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Enums;
using Common.Interfaces;
using Common.Models.UserInteraction;
using Common.Models.ViewModelParameters;
using Core.Common.Models;
using Core.Units.Messenger.API.Abstractions;
using Core.Units.Messenger.DTO;
using Core.Units.Messenger.Enums;
using Core.Units.Messenger.Models;
using Core.Units.Messenger.Models.ViewModelParameters;
using Core.Units.Messenger.Services.Abstractions;
using Core.Units.ProfileInformation.Interfaces;
using Core.Units.Users.Models.POCO;
using Core.ViewModels.Abstract;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using ViewModels.Abstract;

public class GroupMembersViewModel : BaseListViewModel
{
    private readonly INotificationHubService _notificationHubService;
    private readonly IConversationMembersOperationService _conversationMembersOperationService;
    private readonly IProfileService _profileService;

    /// <summary>
    /// Set only in Prepare. It scopes every member search and filters hub events to this
    /// conversation.
    /// </summary>
    private string ConversationId { get; set; }
    /// <summary>
    /// Decides only whether the item menu offers deletion; DeleteMember itself does not check it.
    /// </summary>
    private bool IsAdmin { get; set; }
    public ConversationType ConversationType { get; set; }

    private string _searchQuery;
    /// <summary>
    /// Is null whenever ItemsSource is null or is not an MvxObservableCollection&lt;UserPOCO&gt;;
    /// the load methods always assign that type.
    /// </summary>
    public MvxObservableCollection<UserPOCO> ManagedItemsSource => ItemsSource as MvxObservableCollection<UserPOCO>;
    private readonly IGroupMembersApiService _groupMembersApiService;

    public override string Title => GetText("GroupMembersTitle");

    public GroupMembersViewModel(
        INotificationHubService notificationHubService,
        IConversationMembersOperationService conversationMembersOperationService,
        IProfileService profileService,
        IGroupMembersApiService groupMembersApiService
    )
    {
        _notificationHubService = notificationHubService;
        _conversationMembersOperationService = conversationMembersOperationService;
        _profileService = profileService;
        _groupMembersApiService = groupMembersApiService;

        // Removed in OnDestroy; while subscribed, the hub service holds a reference to this view
        // model and can trigger reloads.
        _notificationHubService.OnGroupMembersChanged += OnGroupMembersChanged;

        // The item menu and add commands use the parallel wrapper, while delete uses the busy
        // wrapper.
        ItemMenuCommand = ServerCommandWrapperService.GetParallelCommand<UserPOCO>(ItemMenuAction);
        DeleteMembersCommand = ServerCommandWrapperService.GetWithBusyCommand<UserPOCO>(DeleteMember);
        AddMembersCommand = ServerCommandWrapperService.GetParallelCommand(AddMember);
        EmptyData = new EmptyData(InternetEmptyViewType.GroupMembers);
    }

    public override void Prepare(ViewModelParameter parameter)
    {
        base.Prepare(parameter);
        var groupMembersViewModelParameter = parameter.Deserialize<GroupMembersViewModelParameter>();

        ConversationId = groupMembersViewModelParameter.ConversationId;
        IsAdmin = groupMembersViewModelParameter.IsAdmin;
        ConversationType = groupMembersViewModelParameter.ConversationType;
    }

    public override async Task Initialize()
    {
        // The first-page load runs through the server command wrapper instead of being awaited
        // directly.
        await ServerCommandWrapperService.ServerCommandWrapperParallel(FillItemsSourceTask);
    }

    protected override async Task FillItemsSourceTask()
    {
        // Blocker is held for the whole request, so a search or LoadMore cannot change CurrentPage
        // or ItemsSource halfway through.
        await Blocker.WaitAsync().ConfigureAwait(false);
        await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
        {
            // Reset before the request; a successful load leaves it at 1, so the next LoadMore
            // asks for page 1.
            CurrentPage = 0;
            var apiResult = await _groupMembersApiService.SearchGroupMembers(
                ConversationId, 
                _searchQuery,
                0, 20);
            
            // On failure the current list stays; the no-internet state is shown only when there is
            // nothing already on screen.
            if (!apiResult.OperationSucceeded)
            {
                if (ItemsSource == null || ItemsSource.Count == 0)
                {
                    EmptyData.State = EmptyViewState.NoInternetConnection;
                }
                return;
            }

            ItemsSource?.Clear();
            
            // An empty result shows the empty-list state when there is no query and the
            // empty-search state when there is one.
            if (apiResult.Result.Content.Count == 0)
            {
                if (string.IsNullOrEmpty(SearchQuery))
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.EmptySearch;
                }
            }
            else
            {
                EmptyData.State = EmptyViewState.None;
            }

            CurrentPage++;

            ItemsSource =
                new MvxObservableCollection<UserPOCO>(apiResult.Result.Content.Select(x => new UserPOCO(x)));

            // For example, with CurrentLimit at 20, a 20-item page enables more loading and a
            // 13-item page stops it.
            CanLoadMore = apiResult.Result.Content.Count >= CurrentLimit;
        });
        Blocker.Release();
    }

    protected async override Task SelectionChanged(object item)
    {
        if (item is not UserPOCO user)
        {
            return;
        }

        await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
        {
            // For the signed-in user, the parameter comes from the profile service instead of from
            // the list row.
            if (_profileService.Profile?.Id == user.Id)
            {
                var profile = _profileService.Profile;
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                    new ViewModelParameter(profile?.ToUserParameter()));
            }
            else
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                    new ViewModelParameter(new UserProfileViewModelParameter(user)));
            }
        });
    }

    protected async override Task ReloadData()
    {
        IsLoading = true;
        await Initialize();
        IsLoading = false;
    }

    protected override async Task LoadMore()
    {
        await Blocker.WaitAsync().ConfigureAwait(false);
        IsMoreLoading = true;

        await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
        {
            // Checked after Blocker is taken, so it sees the value set by any first-page load that
            // finished just before.
            if (!CanLoadMore)
            {
                return;
            }

            // After a first load CurrentPage is 1, so this asks for page 1 of size CurrentLimit
            // and then moves on to 2.
            var apiResult = await _groupMembersApiService.SearchGroupMembers(
                ConversationId,
                _searchQuery,
                CurrentPage, CurrentLimit);

            if (!apiResult.OperationSucceeded)
            {
                return;
            }

            CurrentPage++;

            // Appends to the current collection instead of replacing it, so the rows already shown
            // keep their place.
            ManagedItemsSource.AddRange(apiResult.Result.Content.Select(x => new UserPOCO(x)));

            CanLoadMore = apiResult.Result.Content.Count >= CurrentLimit;
        });

        IsMoreLoading = false;
        Blocker.Release();
    }

    protected override async Task SyncData()
    {
        // Reloads only from the no-internet or empty-list states; a filled list or an empty search
        // result is left alone.
        if (EmptyData.State == EmptyViewState.NoInternetConnection
            || EmptyData.State == EmptyViewState.EmptyList)
        {
            await Initialize();
        }
    }

    public string SearchQuery
    {
        get => _searchQuery;
        set
        {
            SetProperty(ref _searchQuery, value);
            // The returned task is not awaited, so the setter returns before the new results
            // arrive.
            Search();
        }
    }

    /// <summary>
    /// Follows the same steps as FillItemsSourceTask but does not clear the old list first; the
    /// list is replaced only when the request succeeds.
    /// </summary>
    private async Task Search()
    {
        await Blocker.WaitAsync().ConfigureAwait(false);
        await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
        {
            CurrentPage = 0;
            var apiResult = await _groupMembersApiService.SearchGroupMembers(
                ConversationId, 
                _searchQuery,
                0, 20);
            
            if (!apiResult.OperationSucceeded)
            {
                if (ItemsSource == null || ItemsSource.Count == 0)
                {
                    EmptyData.State = EmptyViewState.NoInternetConnection;
                }
                return;
            }

            if (apiResult.Result.Content.Count == 0)
            {
                if (string.IsNullOrEmpty(SearchQuery))
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.EmptySearch;
                }
            }
            else
            {
                EmptyData.State = EmptyViewState.None;
            }

            CurrentPage++;
            ItemsSource =
                new MvxObservableCollection<UserPOCO>(apiResult.Result.Content.Select(x => new UserPOCO(x)));
            CanLoadMore = apiResult.Result.Content.Count >= CurrentLimit;
        });
        Blocker.Release();
    }

    /// <summary>
    /// As an event handler it returns void, so callers raising the event do not wait for the
    /// reload.
    /// </summary>
    private async void OnGroupMembersChanged(object sender, ConversationMembersChanged conversationMembersChanged)
    {
        // Changes to other conversations are ignored.
        if (conversationMembersChanged.ConversationId != ConversationId)
        {
            return;
        }
            
        await Initialize();
    }

    public ICommand ItemMenuCommand { get; }

    /// <summary>
    /// Builds the options for one member: profile always, and delete only for admins.
    /// </summary>
    private void ItemMenuAction(UserPOCO item)
    {
        var items = new List<SelectorItem>
        {
            new()
            {
                // Id 0 runs SelectionChangedCommand, which opens the profile.
                Text = GetText("GoToProfileString"),
                Id = 0,
                Command = SelectionChangedCommand
            }
        };

        if (IsAdmin)
        {
            items.Add(new SelectorItem
            {
                Text = GetText("DeleteString"),
                Id = 1,
                Command = DeleteMembersCommand
            });
        }

        // The chosen entry and the member it was opened for both go to MakeChoose.
        UserInteractionService.Selector(items, selector =>
        {
            MakeChoose(selector, item);
        }, GetText("ActionsWithMember"), GetText("CancelString"));
    }

    public IMvxCommand DeleteMembersCommand { get; }
    private async Task DeleteMember(UserPOCO user)
    {
        // A user cannot remove themselves from this screen.
        if (user.Id == _profileService.Profile?.Id)
        {
            return;
        }
        
        // Only CUSTOM conversations allow member removal; for other types the call does nothing.
        if (ConversationType != ConversationType.CUSTOM)
        {
            return;
        }
        
        // Sends a single-id list. If the service reports failure, an alert is shown and the list
        // stays as it is.
        if (!await _conversationMembersOperationService.DeleteConversationMember(new List<string> { user.Id }, ConversationId))
        {
            await AsyncAlertFromResources(GetText("CouldntDeleteMember"), "");
            return;
        }
        
        // Removes the row locally right away; a later group-members-changed event for this
        // conversation reloads the list anyway.
        ItemsSource.Remove(user);
    }

    public IMvxAsyncCommand AddMembersCommand { get; }

    private async Task AddMember()
    {
        // As with deletion, adding members is limited to CUSTOM conversations.
        if (ConversationType != ConversationType.CUSTOM)
        {
            return;
        }
        
        // UserIds holds only the members loaded so far, not every member, and is null when
        // ManagedItemsSource is null.
        await NavigationService.Navigate<AddMembersViewModel, ViewModelParameter>(
            new ViewModelParameter(new AddGroupMembersParameter
            {
                ConversationId = ConversationId,
                OperationType = OperationType.Edit,
                UserIds = ManagedItemsSource?.Select(x => x.Id).ToList()
            }));
    }

    public override void OnDestroy()
    {
        // Unsubscribes before the base teardown so that no reload starts for a destroyed view
        // model.
        _notificationHubService.OnGroupMembersChanged -= OnGroupMembersChanged;
        base.OnDestroy();
    }
}
