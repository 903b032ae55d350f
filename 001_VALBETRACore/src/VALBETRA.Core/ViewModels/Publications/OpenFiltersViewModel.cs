/*
 * Edits publication filter settings: four content-type flags and a per-group selection. Initialize
 * starts the load, which copies the flags from the filter service and fills ItemsSource with
 * groups from the conversation cache, marking each one found in the saved filter with its saved
 * Show value. Toggle commands flip single flags or groups and keep AllGroupsSelected in step with
 * the items. Saving sends the current flags and one entry per listed group back to the filter
 * service, then closes the view with the service's result.
 */
using Extend;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Publications.Comparers;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Publications
{
    public class OpenFiltersViewModel : BaseViewModel
    {
        private readonly IPublicationFilterService _publicationFilterService;
        private readonly IConversationCacheService _conversationCacheService;

        private bool _showAnnouncements;
        private bool _showDiscussions;
        private bool _showVotings;
        private bool _showPolls;
        private RangedCollection<ShortGroupPOCO, ShortGroupView> _itemsSource;
        private bool _allGroupsSelected;
        private string _selectAllGroupsText;

        public override string Title => GetText("OpenFiltersTitle");

        public OpenFiltersViewModel(
            IPublicationFilterService publicationFilterService,
            IConversationCacheService conversationCacheService
        )
        {
            _publicationFilterService = publicationFilterService;
            _conversationCacheService = conversationCacheService;
            
            GroupSelectedCommand = ServerCommandWrapperService.GetParallelCommand<ShortGroupPOCO>(GroupSelected);
            SaveFilterSettingsCommand = ServerCommandWrapperService.GetParallelCommand(SaveSettings);
            SelectAnnouncementsCommand = ServerCommandWrapperService.GetParallelCommand(SelectAnnouncements);
            SelectPublicationsCommand = ServerCommandWrapperService.GetParallelCommand(SelectPublications);
            SelectPollsCommand = ServerCommandWrapperService.GetParallelCommand(SelectPolls);
            SelectVotingsCommand = ServerCommandWrapperService.GetParallelCommand(SelectVotings);
            SelectAllGroupsCommand = ServerCommandWrapperService.GetParallelCommand(SelectAllGroups);
        }

        #region Public properties

        public bool ShowAnnouncements
        {
            get => _showAnnouncements;
            set => SetProperty(ref _showAnnouncements, value);
        }

        /// <summary>
        /// Backed by the _showDiscussions field, so the publications toggle and that field are the
        /// same flag.
        /// </summary>
        public bool ShowPublications
        {
            get => _showDiscussions;
            set => SetProperty(ref _showDiscussions, value);
        }

        public bool ShowVotings
        {
            get => _showVotings;
            set => SetProperty(ref _showVotings, value);
        }

        public bool ShowPolls
        {
            get => _showPolls;
            set => SetProperty(ref _showPolls, value);
        }

        public RangedCollection<ShortGroupPOCO, ShortGroupView> ItemsSource
        {
            get => _itemsSource;
            set => SetProperty(ref _itemsSource, value);
        }

        public bool AllGroupsSelected
        {
            get => _allGroupsSelected;
            set
            {
                SetProperty(ref _allGroupsSelected, value);
                // The label is reassigned on every set, even when SetProperty sees no change:
                // "DeselectAll" text while all groups are selected, "SelectAll" text otherwise. It
                // stays null until the first assignment, which InitData makes on both of its
                // paths.
                SelectAllGroupsText = value ? GetText("CustomerService.Filter.DeselectAll") : GetText("CustomerService.Filter.SelectAll");
            }
        }

        public string SelectAllGroupsText
        {
            get => _selectAllGroupsText;
            set => SetProperty(ref _selectAllGroupsText, value);
        }

        #endregion

        #region Commands

        public ICommand GroupSelectedCommand { get; }

        public ICommand SaveFilterSettingsCommand { get; }

        public ICommand SelectAnnouncementsCommand { get; }

        public ICommand SelectPublicationsCommand { get; }

        public ICommand SelectVotingsCommand { get; }

        public ICommand SelectPollsCommand { get; }

        public ICommand SelectAllGroupsCommand { get; }

        #endregion

        #region Lifecycle

        public override Task Initialize()
        {
            // InitData is async void and is not awaited, so Initialize returns before the flags
            // and groups are loaded; bound views see the values later through property change
            // notifications.
            InitData();
            return base.Initialize();
        }

        #endregion

        #region Private helpers

        private async void InitData()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                ShowAnnouncements = _publicationFilterService.ShowAnnouncements;
                ShowPublications = _publicationFilterService.ShowPublications;
                ShowPolls = _publicationFilterService.ShowPolls;
                ShowVotings = _publicationFilterService.ShowVotings;
                var groups = await _conversationCacheService.GetGroupsForEvents();
                ItemsSource = new RangedCollection<ShortGroupPOCO, ShortGroupView>(groups, ShortGroupsComparer.Instance);
                var filteredGroups = _publicationFilterService.FilteredGroups;
                // A null saved list, or one where every entry has Show set, means no group is
                // hidden, so every group is selected and the matching loop is skipped. An empty
                // saved list also takes this path, because All returns true for an empty sequence.
                if (filteredGroups == null || filteredGroups.All(x => x.Show))
                {
                    ItemsSource.ForEach(x => x.IsSelected = true);
                    AllGroupsSelected = true;
                    return;
                }

                // Saved entries whose GroupId matches no loaded group are ignored, and loaded
                // groups absent from the saved list keep whatever IsSelected value they already
                // had.
                foreach (var filteredGroup in filteredGroups)
                {
                    var group = ItemsSource.FirstOrDefault(x => x.Id == filteredGroup.GroupId);
                    if (group != null)
                    {
                        group.IsSelected = filteredGroup.Show;
                    }
                }
                
                // Recomputed from the items because a partial saved list can still leave every
                // listed group selected.
                AllGroupsSelected = ItemsSource.All(x => x.IsSelected);
            });
        }

        private async Task SaveSettings()
        {
            // Each listed group becomes one entry, so three groups with the second deselected give
            // Show values true, false, true. If ItemsSource was never assigned, an empty list is
            // sent instead of null.
            var result = _publicationFilterService.UpdateFilter(
                ShowAnnouncements,
                ShowPublications,
                ShowPolls,
                ShowVotings,
                ItemsSource?.Select(x => new PublicationFilterGroup
                {
                    GroupId = x.Id,
                    Show = x.IsSelected
                }).ToList() ?? new List<PublicationFilterGroup>()
            );

            // Whatever UpdateFilter returned is handed back to the view that opened this one,
            // wrapped in a ViewModelResult.
            await NavigationService.Close(this, new ViewModelResult(result));
        }

        private void GroupSelected(ShortGroupPOCO group)
        {
            group.IsSelected = !group.IsSelected;
            // Re-derived from every item, so deselecting one group turns the flag off and
            // reselecting the last unselected group turns it back on.
            AllGroupsSelected = ItemsSource.All(x => x.IsSelected);
        }
        
        /// <summary>
        /// This and the three toggles below only flip their flag; nothing reaches the filter
        /// service until SaveSettings runs.
        /// </summary>
        private void SelectAnnouncements()
        {
            ShowAnnouncements = !ShowAnnouncements;
        }

        private void SelectPublications()
        {
            ShowPublications = !ShowPublications;
        }

        private void SelectVotings()
        {
            ShowVotings = !ShowVotings;
        }

        private void SelectPolls()
        {
            ShowPolls = !ShowPolls;
        }

        private void SelectAllGroups()
        {
            // Acts as a toggle on the whole set: only when every group is selected does it clear
            // them all; any partial selection, such as two of three groups, is changed to all
            // selected.
            if (AllGroupsSelected)
            {
                ItemsSource?.ForEach(x => x.IsSelected = false);
                AllGroupsSelected = false;
                return;
            }
            
            ItemsSource?.ForEach(x => x.IsSelected = true);
            AllGroupsSelected = true;
        }
        #endregion
    }
}
