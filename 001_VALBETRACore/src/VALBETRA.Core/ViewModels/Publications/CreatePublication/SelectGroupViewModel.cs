/*
 * Shows a list of groups handed in by the caller, marks the currently chosen one, and filters the
 * list by name as the search text changes. Prepare stores the groups and the selected id, then
 * SetGroups builds the list. Search rebuilds the list from the same stored groups on every change,
 * so Prepare must run before any search. Tapping a group closes the screen and returns that
 * group's id as the result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Comparers;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Publications.CreatePublication
{
	public class SelectGroupViewModel : BaseListViewModel
	{
		private string _selectedGroupId;
		private List<ShortGroupView> _groups;
		private string _searchQuery;
		public override string Title => GetText(LocalizableStrings.SelectGroupViewString);

		public SelectGroupViewModel(ICommonEmptyInfoService commonEmptyInfoService)
		{
			EmptyData = new EmptyData(InternetEmptyViewType.GroupsList,
				commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.GroupsList));
		}

		/// <summary>
		/// Every assignment triggers a search, even when the value did not change.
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

		private void Search(string query)
		{
			ServerCommandWrapperService.ServerCommandWrapperParallel(() =>
			{
				if (_groups == null || _groups.Count == 0)
				{
					EmptyData.State = EmptyViewState.EmptyList;
					return;
				}
				// This is a case-insensitive substring match on Name, so the query "dev" keeps a
				// group named "Dev Team".
				ItemsSource = new RangedCollection<ShortGroupPOCO, ShortGroupView>(
					_groups.Where(x => x.Name.ToLower().Contains(query.ToLower())), GroupForCreatePublicationComparer.Instance);
				// An empty filtered result shows the search-specific empty state rather than the
				// empty-list state.
				if (ItemsSource.Count == 0)
				{
					EmptyData.State = EmptyViewState.EmptySearch;
				}
				else
				{
					EmptyData.State = EmptyViewState.None;
				}

				// The list has just been rebuilt, so the selected group must be marked again after
				// each search.
				var selected = (ItemsSource as RangedCollection<ShortGroupPOCO, ShortGroupView>)?.FirstOrDefault(x =>
						x.Id == _selectedGroupId);
				if(selected == null) return;
				selected.IsSelected = true;
			});
		}
		

		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);
			var p = parameter.Deserialize<SelectGroupViewModelParameter>();
			_selectedGroupId = p.SelectedGroupId;
			_groups = p.Groups;
			SetGroups();
		}

		public void SetGroups()
		{
			ServerCommandWrapperService.ServerCommandWrapperParallel(() =>
			{
				if (_groups == null || _groups.Count == 0)
				{
					EmptyData.State = EmptyViewState.EmptyList;
					return;
				}
				EmptyData.State = EmptyViewState.None;
				ItemsSource = new RangedCollection<ShortGroupPOCO, ShortGroupView>(_groups, GroupForCreatePublicationComparer.Instance);
				var selected = (ItemsSource as RangedCollection<ShortGroupPOCO, ShortGroupView>)?.FirstOrDefault(x =>
						x.Id == _selectedGroupId);
				if(selected == null) return;
				selected.IsSelected = true;
			});
		}

		/// <summary>
		/// Items of any other type are ignored and leave the screen open.
		/// </summary>
		protected override async Task SelectionChanged(object item)
		{
			if (!(item is ShortGroupPOCO view))
			{
				return;
			}

			// The group id is returned as the close result to the view model that opened this
			// screen.
			await NavigationService.Close(this, new ViewModelResult(view.Id));
		}
	}
}
