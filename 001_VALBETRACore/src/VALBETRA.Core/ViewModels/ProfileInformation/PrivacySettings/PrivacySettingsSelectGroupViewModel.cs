/*
 * Lets the user pick groups from a searchable list and returns the chosen ids when closed with
 * Save. Ids selected earlier arrive in Prepare. Initialize loads groups from the conversation
 * cache, wraps them in a RangedCollection, keeps their items as _groups and marks those whose id
 * was passed in. Searching replaces ItemsSource with new collections built from _groups. Selection
 * toggles are copied onto the matching _groups entry, so Save counts selections made under any
 * filter.
 */
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Converters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.POCO;
using VALBETRA.Core.Units.ProfileInformation.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Comparers;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.ProfileInformation.PrivacySettings
{
    public class PrivacySettingsSelectGroupViewModel : BaseListViewModel
    {
        private readonly IConversationCacheService _conversationCacheService;

        /// <summary>
        /// Ids to preselect. They may be null, in which case nothing starts selected.
        /// </summary>
        private List<string> _selectedIds;

        public override string Title => GetText("PrivacySettingsTitle");

        /// <summary>
        /// Full, unfiltered item list. Search and Save read it and never read the filtered view
        /// currently shown.
        /// </summary>
        private List<ShortGroupPOCO> _groups;

        private string _searchQuery;

        public string SearchQuery
        {
            get => _searchQuery;
            set 
            {
                SetProperty(ref _searchQuery, value);
                // The filter reruns on every change of the query text.
                Search(value);
            }
        }

        /// <summary>
        /// This is null until Initialize assigns a RangedCollection of this type.
        /// </summary>
        public RangedCollection<ShortGroupPOCO, ShortGroupView> ManagedItemsSource => ItemsSource as RangedCollection<ShortGroupPOCO, ShortGroupView>;

        public ICommand SaveCommand { get; }

        public PrivacySettingsSelectGroupViewModel(IConversationCacheService conversationCacheService, ICommonEmptyInfoService commonEmptyInfoService)
        {
            _conversationCacheService = conversationCacheService;

            SaveCommand = ServerCommandWrapperService.GetParallelCommand(Save);
            EmptyData = new EmptyData(InternetEmptyViewType.GroupsList, commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.GroupsList));
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            _selectedIds = parameter?.Deserialize<List<string>>();
        }

        public override async Task Initialize()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                List<ShortGroupView> groupViews = await _conversationCacheService.GetGroupsForEvents();
                // With no groups, _groups stays null, so Search returns early and Save shows its
                // alert.
                if (groupViews == null || groupViews.Count == 0)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }
                EmptyData.State = EmptyViewState.None;
                ItemsSource = new RangedCollection<ShortGroupPOCO, ShortGroupView>(groupViews, ShortGroupsComparer.Instance);
                // _groups is taken from the collection's ShortGroupPOCO items, not from the raw
                // groupViews.
                _groups = ManagedItemsSource.ToList();

                SetSelected();
            });
        }

        protected override Task SelectionChanged(object item)
        {
            // Anything other than a group is ignored but still reports a completed task.
            if (!(item is ShortGroupPOCO group)) { return Task.FromResult(true); }

            // The wrapper call is not awaited; the method returns before the toggle is guaranteed
            // to have run.
            ServerCommandWrapperService.ServerCommandWrapperParallel(() => 
            {
                group.IsSelected = !group.IsSelected;

                // Groups are matched by Id, so the state is carried over even when the tapped item
                // comes from a filtered collection.
                var storedGroup = _groups.FirstOrDefault(x => x.Id == group.Id);
                if (storedGroup == null) { return; }

                storedGroup.IsSelected = group.IsSelected;
            });

            return Task.FromResult(true);
        }

        private void SetSelected()
        {
            if (ManagedItemsSource == null || !ManagedItemsSource.Any()) { return; }

            foreach (var group in ManagedItemsSource)
            {
                // A null id list marks every group as not selected.
                group.IsSelected = _selectedIds?.Contains(group.Id) ?? false;
            }
        }

        private async void Search(string value)
        {
            if (_groups == null || _groups.Count == 0) { return; }

            await ServerCommandWrapperService.ServerCommandWrapperParallel(() => 
            {
                // An empty query restores the full list and clears any empty-search state.
                if (string.IsNullOrEmpty(value))
                {
                    EmptyData.State = EmptyViewState.None;
                    ItemsSource = new RangedCollection<ShortGroupPOCO, ShortGroupView>(_groups, ShortGroupsComparer.Instance);
                    return Task.FromResult(false);
                }

                // The match is a case-insensitive substring test: "gar" matches "Garden" because
                // both sides are lowered. A group with a null Name never matches.
                var searchResult = _groups.Where(x => x.Name?.ToLower().Contains(value.ToLower()) ?? false);
                if (searchResult.Any())
                {
                    EmptyData.State = EmptyViewState.None;
                    ItemsSource = new RangedCollection<ShortGroupPOCO, ShortGroupView>(searchResult, ShortGroupsComparer.Instance);
                }
                else
                {
                    // The current collection is emptied rather than replaced, and the empty-search
                    // view is shown.
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptySearch;
                }
                return Task.FromResult(true);
            });
        }

        private async Task Save()
        {
            // Built from _groups so that selected groups hidden by the current search are still
            // returned.
            var ids = _groups?.Where(y => y.IsSelected).Select(x => x.Id);
            // At least one group must be selected before the screen can close.
            if (ids == null || !ids.Any())
            {
                await AsyncAlertFromResources("PrivacyPolicy.SelectGroupsALert");
                return;
            }

            await NavigationService.Close(this, new ViewModelResult(ids));
        }
    }
}
