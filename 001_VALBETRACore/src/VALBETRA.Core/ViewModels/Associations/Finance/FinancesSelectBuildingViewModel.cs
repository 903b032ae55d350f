/*
 * Lets the user pick one building of an association before its finance summary opens, listing the
 * report's AvailableBuildings and filtering them as the search text changes. Choosing a building
 * navigates to FinanceAssociationViewModel with that building's id and the association marked
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Finance
{
    public class FinancesSelectBuildingViewModel : BaseListViewModel
    {
        private Association _association;
        /// <summary>
        /// The full unfiltered list; ItemsSource holds either this list or a filtered copy of it.
        /// </summary>
        private List<IdNameObject> _buildings;
        private bool _showSearch;
        private bool _isSearchOpened;
        private string _searchQuery;

        public override string Title => GetText("Association.BuildingInfo.SelectBuilding");

        public FinancesSelectBuildingViewModel()
        {
            SearchToggleCommand = ServerCommandWrapperService.GetParallelCommand(SearchToggle);

            EmptyData = new EmptyData(InternetEmptyViewType.Finances);
        }

        public ICommand SearchToggleCommand { get; }

        public bool ShowSearch
        {
            get => _showSearch;
            set => SetProperty(ref _showSearch, value);
        }

        public bool IsSearchOpened
        {
            get => _isSearchOpened;
            set => SetProperty(ref _isSearchOpened, value);
        }

        public string SearchQuery
        {
            get => _searchQuery;
            set
            {
                // Every change, including the clear done by SearchToggle, runs the filter again
                // immediately.
                SetProperty(ref _searchQuery, value);
                Search();
            }
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var financesParameter = parameter.Deserialize<FinancesViewModelParameter>();

            _association = financesParameter.Association;
            _buildings = financesParameter.Report.AvailableBuildings;
            ItemsSource = _buildings;
            // The search control appears only when there are more than 10 buildings, that is 11 or
            // more.
            ShowSearch = ItemsSource.Count > 10;

        }
    
        private void SearchToggle()
        {
            // With empty or whitespace-only text, the toggle opens or closes the search bar. With
            // real text, it clears the query instead, which restores the full list and leaves the
            // bar open.
            if (string.IsNullOrWhiteSpace(SearchQuery))
            {
                IsSearchOpened = !IsSearchOpened;

                return;
            }

            SearchQuery = "";
        }

        private void Search()
        {
            if (string.IsNullOrEmpty(SearchQuery))
            {
                EmptyData.State = EmptyViewState.None;
                ItemsSource = _buildings;
                return;
            }

            // Case-insensitive substring match on the name, so "b2" matches "Block B2". A
            // whitespace-only query still filters here, even though SearchToggle treats it as
            // empty.
            var itemsSource = _buildings
                .Where(x => x.Name.ToLower().Contains(SearchQuery.ToLower()))
                .ToList();

            ItemsSource = itemsSource;

            if (itemsSource.Any())
            {
                EmptyData.State = EmptyViewState.None;
            }
            else
            {
                EmptyData.State = EmptyViewState.EmptySearch;
            }
        }

        protected override async Task SelectionChanged(object item)
        {
            if(!(item is IdNameObject selectedBuilding))
            {
                return;
            }

            // No Report is supplied, so FinanceAssociationViewModel.Prepare receives a null report
            // and calls LoadData for this building.
            var viewModelParameter = new FinancesViewModelParameter {
                Association = _association,
                IsActiveAssociation = true,
                BuildingId = selectedBuilding.Id
            };

            await NavigationService.Navigate<FinanceAssociationViewModel, ViewModelParameter>(
                   new ViewModelParameter(viewModelParameter)
                   );
        }
    }
}
