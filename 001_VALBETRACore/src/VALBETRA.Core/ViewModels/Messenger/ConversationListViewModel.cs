/*
 * Keeps a conversation list screen in step with the local cache, live hub events, search and
 * deletion. InitData loads cached conversations once, keeps them in AllConversations as the
 * unfiltered set and builds ManagedItemsSource, sorted by ConversationComparer, for display. Hub
 * events then merge new or changed conversations, rename conversation ids or remove conversations
 * in both lists, and Search reapplies the whole unfiltered set to the displayed collection with
 * the current query. Several handlers return early while EmptyData.State is Loading. Deletion asks
 * for confirmation, calls the delete service, then removes the item from both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Units.Messenger.Collections;
using VALBETRA.Core.Units.Messenger.Comparers;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.Messages;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.Messenger.Models.ViewModelParameters;
using VALBETRA.Core.Units.Messenger.Services;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Users.Models;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.ViewModels.Messenger
{
    public class ConversationListViewModel : BaseListViewModel
    {
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IDeleteConversationService _deleteConversationService;
        private readonly IConversationSettingsService _conversationSettingsService;
        private readonly IConversationSyncService _conversationSyncService;
        private readonly ICommonEmptyInfoService _commonEmptyInfoService;
        private string _searchQuery;
        /// <summary>
        /// Unfiltered set of known conversations. Search passes this list, not the displayed
        /// collection, to HandleRange, so each query is applied to every conversation rather than
        /// to an already filtered view.
        /// </summary>
        private List<Conversation> AllConversations { get; set; } = new List<Conversation>();
        /// <summary>
        /// Single-slot semaphore used only by UpdateCurrentConversations, so overlapping hub
        /// batches take turns editing AllConversations.
        /// </summary>
        private readonly SemaphoreSlim _locker = new SemaphoreSlim(1);
        
        public ConversationListViewModel(IConversationCacheService conversationCacheService, IDeleteConversationService deleteConversationService, IConversationSettingsService conversationSettingsService, IConversationSyncService conversationSyncService, ICommonEmptyInfoService commonEmptyInfoService)
        {
           
            _conversationCacheService = conversationCacheService;
            _deleteConversationService = deleteConversationService;
            _conversationSettingsService = conversationSettingsService;
            _conversationSyncService = conversationSyncService;
            _commonEmptyInfoService = commonEmptyInfoService;
            
            // Every handler attached here is detached in OnDestroy. A new subscription needs a
            // matching removal there, or the hub keeps a reference to this view model and calls
            // into it after it is destroyed.
            NotificationHubService.OnConversation += OnConversation;
            NotificationHubService.OnUpdateConversation += OnUpdateConversation;
            NotificationHubService.OnConversationsDeleted += OnDeleteConversation;
            NotificationHubService.OnLoadingStateChanged += LoadingStateChanged;
            NotificationHubService.OnProfileChanged += ProfileChanged;

            // A DeleteConversationMessage goes to the string overload of DeleteConversation. That
            // path still asks for confirmation but skips the group-type check done by the
            // ConversationPOCO overload.
            Subscriptions.Add(Messenger.Subscribe<DeleteConversationMessage>(async msg => await DeleteConversation(msg.ConversationId)));

            CreateChatCommand = ServerCommandWrapperService.GetParallelCommand(CreateChat);
            DeleteCommand = ServerCommandWrapperService.GetParallelCommand<ConversationPOCO>(Delete);
            DeleteConversationCommand = ServerCommandWrapperService.GetParallelCommand<ConversationPOCO>(DeleteConversation);

            EmptyData = new EmptyData(InternetEmptyViewType.Messenger, _commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.Messenger));
        }

        public override string Title => GetText("MessengerTitle");
        
        /// <summary>
        /// Search runs on every assignment, even when SetProperty finds the value unchanged.
        /// </summary>
        public string SearchQuery
        {
            get => _searchQuery;
            set
            {
                SetProperty(ref _searchQuery, value);
                Search(value);
            }
        }

        /// <summary>
        /// The cast returns null whenever ItemsSource is not a ConversationCollection, including
        /// before the first load, which is why most callers use ?. on it.
        /// </summary>
        public ConversationCollection ManagedItemsSource
        {
            get => ItemsSource as ConversationCollection;
            set => ItemsSource = value;
        }
        
        private LoadingState _loadingState;

        public LoadingState LoadingState
        {
            get => _loadingState;
            set => SetProperty(ref _loadingState, value);
        }
        
        public IMvxAsyncCommand CreateChatCommand { get; }

        public ICommand DeleteCommand { get; }
        
        public ICommand DeleteConversationCommand { get; }

        /// <summary>
        /// InitData is async void and is not awaited, so Initialize completes before the cache has
        /// been read. The list fills in later.
        /// </summary>
        public override Task Initialize()
        {
            InitData();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Only forces a server sync and toggles IsLoading. Neither list is touched here.
        /// </summary>
        protected override async Task ReloadData()
        {
            IsLoading = true;
            await _conversationSyncService.SyncConversations(force: true);
            IsLoading = false;
        }

        /// <summary>
        /// Taps are ignored while the empty view shows Loading, so no chat opens from a list that
        /// is still being filled.
        /// </summary>
        protected override async Task SelectionChanged(object item)
        {
            if (item is not ConversationPOCO conversation)
                return;
                
            if(EmptyData.State == EmptyViewState.Loading)
                return;
            
            await NavigationService.Navigate<ChatViewModel, ViewModelParameter>(new ViewModelParameter(new ChatParameter
            {
                ConversationId = conversation.Id
            }));
        }

        /// <summary>
        /// The hub raises loading states for several view types, and only the Messenger one is
        /// applied to this screen.
        /// </summary>
        private void LoadingStateChanged(object sender, LoadingStateData loadingStateData)
        {
            if (loadingStateData.ViewType != LoadingViewType.Messenger)
                return;

            LoadingState = loadingStateData.State;
        }

        /// <summary>
        /// Runs on the thread pool inside the parallel wrapper. An empty or null cache result
        /// clears any displayed items and shows the EmptyList state instead of building a
        /// collection.
        /// </summary>
        private async void InitData()
        {
            await Task.Run(async () => 
            await ServerCommandWrapperService.ServerCommandWrapperParallel(
                async () =>
                {
                    var conversations = await _conversationCacheService.GetConversations();
                    if (conversations == null || conversations.Count == 0)
                    {
                        ManagedItemsSource?.Clear();
                        EmptyData.State = EmptyViewState.EmptyList;
                        return;
                    }

                    EmptyData.State = EmptyViewState.None;

                    AllConversations = conversations.Clone();
                    
                    ManagedItemsSource = new ConversationCollection(conversations, ConversationComparer.Instance);
                }));
        }
        
        /// <summary>
        /// Drops null entries and ignores empty batches. The first batch creates the displayed
        /// collection; later batches go through HandleRange with the current SearchQuery so
        /// incoming items respect the active filter.
        /// </summary>
        private void OnConversation(object sender, IEnumerable<Conversation> conversations)
        {
            if(EmptyData.State == EmptyViewState.Loading)
                return;
            
            // Materialises the non-null items once, so Count and the later enumerations all see
            // the same list.
            var conversationList = conversations.Where(x => x != null) as IList<Conversation> ?? conversations.Where(x => x != null).ToList();
            if (conversationList.Count == 0)
                return;
            
            EmptyData.State = EmptyViewState.None;

            UpdateCurrentConversations(conversationList);
            
            if (ManagedItemsSource == null)
            {
                ManagedItemsSource = new ConversationCollection(conversationList, ConversationComparer.Instance);
                return;
            }
                
            ManagedItemsSource.HandleRange(conversationList, SearchQuery);
        }

        /// <summary>
        /// Merges by Id. For example, with A,B stored and B',C arriving, B is removed and B',C are
        /// appended, giving A,B',C. When nothing is stored yet, the batch is appended as-is.
        /// </summary>
        private async void UpdateCurrentConversations(IEnumerable<Conversation> conversations)
        {
            await _locker.WaitAsync();
            ServerCommandWrapperService.ServerCommandWrapperParallel(() =>
            {
                if (!AllConversations.Any())
                {
                    AllConversations.AddRange(conversations);
                    return;
                }
                
                var conversationList =
                    conversations as IList<Conversation> ?? conversations?.ToList();
                var newConversationIds = conversationList?.Select(x => x.Id);
                if (newConversationIds == null)
                    return;
                
                AllConversations.RemoveAll(x => newConversationIds.Contains(x.Id));
                AllConversations.AddRange(conversationList);
            });
            _locker.Release();
        }
        /// <summary>
        /// Shared by the message subscription and the POCO overload. After a confirmation, the
        /// service call runs with a busy indicator. On failure an alert is shown and both lists
        /// stay unchanged. On success the id is removed from AllConversations and from the
        /// displayed collection.
        /// </summary>
        private async Task DeleteConversation(string conversationId)
        {
            if (!await UserInteractionService.ConfirmAsync(GetText("DeleteChatAlert"), "",
                GetText("YesString"),
                GetText("NoString")))
                return;

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var resultDeleteConversation = await _deleteConversationService.DeleteConversation(conversationId);

                if (!resultDeleteConversation)
                {
                    await AsyncAlertFromResources(
                        GetText("UnableDeleteChatString"), "");
                    return;
                }

                AllConversations.RemoveAll(x => x.Id ==conversationId);
                ManagedItemsSource.RemoveConversations(new[] {conversationId});
            });
        }

        /// <summary>
        /// Removes the ids from both lists, then picks the empty state from what remains in
        /// AllConversations. A deletion therefore replaces an EmptySearch state with None whenever
        /// any conversation is left.
        /// </summary>
        private void OnDeleteConversation(object sender, List<string> conversationIds)
        {
            if(EmptyData.State == EmptyViewState.Loading)
                return;
            
            AllConversations.RemoveAll(x => conversationIds.Contains(x.Id));

            ManagedItemsSource?.RemoveConversations(conversationIds);

            if (AllConversations == null || !AllConversations.Any())
            {
                EmptyData.State = EmptyViewState.EmptyList;
                return;
            }

            EmptyData.State = EmptyViewState.None;

        }

        /// <summary>
        /// The displayed item is renamed through UpdateConversationId and the stored one by direct
        /// assignment. Later lookups by the new id, such as deletes and merges, then match in both
        /// lists. There is no Loading check here.
        /// </summary>
        private void OnUpdateConversation(object sender, UpdateConversation e)
        {
            var conversation = ManagedItemsSource?.FirstOrDefault(x => x.Id == e.CurrentConversationId);
            conversation?.UpdateConversationId(e.NewConversationId);

            var serverConversation = AllConversations?.FirstOrDefault(x => x.Id == e.CurrentConversationId);
            if (serverConversation is null)
                return;
            serverConversation.Id = e.NewConversationId;
        }
        
        /// <summary>
        /// Does nothing while loading, before a collection exists, or when no conversations are
        /// known. The bool from HandleRange decides the state: true gives None, false gives
        /// EmptySearch.
        /// </summary>
        private void Search(string value)
        {
            if (EmptyData.State == EmptyViewState.Loading)
                return;
            
            if(ManagedItemsSource == null || !AllConversations.Any())
                return;
            
            if (ManagedItemsSource.HandleRange(AllConversations, value))
            {
                EmptyData.State = EmptyViewState.None;
                return;
            }

            EmptyData.State = EmptyViewState.EmptySearch;

        }

        private async Task CreateChat()
        {
            await NavigationService.Navigate<AddMembersViewModel, ViewModelParameter>(new ViewModelParameter(new AddGroupMembersParameter
            {
                OperationType = OperationType.Create
            }));
        }

        /// <summary>
        /// Offers a one-entry action sheet whose Delete item carries DeleteConversationCommand. The
        /// picked item is handed to MakeChoose together with this conversation.
        /// </summary>
        private void Delete(ConversationPOCO conversation)
        {
            if(EmptyData.State == EmptyViewState.Loading)
                return;
            
            List<SelectorItem> items = new List<SelectorItem>
            {
                new SelectorItem {Text = GetText("DeleteString"), Id = 0, Command = DeleteConversationCommand},
            };

            UserInteractionService.Selector(items, selector => MakeChoose(selector, conversation),
                GetText("ChooseActionString"), GetText("CancelString"));
        }

        /// <summary>
        /// Personal and custom conversations skip the check. Any other type is deleted only if
        /// CanDeleteGroup returns true; otherwise an alert is shown and nothing is removed.
        /// </summary>
        private async Task DeleteConversation(ConversationPOCO conversation)
        {
            if (conversation.Type != ConversationType.PERSONAL && conversation.Type != ConversationType.CUSTOM)
            {
                if (!await _conversationSettingsService.CanDeleteGroup(conversation.Id))
                {
                    await AsyncAlertFromResources("SYSTEM_GROUP_CAN_NOT_BE_DELETED", "");
                    return;
                }
            }
            
            await DeleteConversation(conversation.Id);
        }
        
        /// <summary>
        /// Fills the empty-view info only when it is still missing. Assigning State to itself runs
        /// its setter again with the new Info in place.
        /// </summary>
        private void ProfileChanged(object sender, EventArgs e)
        {
            if (EmptyData.Info != null)
                return;

            EmptyData.Info = _commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.Messenger);
            EmptyData.State = EmptyData.State;
        }

        /// <summary>
        /// Detaches the same five hub handlers attached in the constructor before the base cleanup
        /// runs.
        /// </summary>
        public override void OnDestroy()
        {
            NotificationHubService.OnConversation -= OnConversation;
            NotificationHubService.OnUpdateConversation -= OnUpdateConversation;
            NotificationHubService.OnConversationsDeleted -= OnDeleteConversation;
            NotificationHubService.OnLoadingStateChanged -= LoadingStateChanged;
            NotificationHubService.OnProfileChanged -= ProfileChanged;
            
            base.OnDestroy();
        }
    }
}
