/*
 * Prepare takes the data source from the parameter. FillItemsSourceTask loads its first items,
 * each new SearchQuery runs a search, and LoadMore appends later pages while skipping ids already
 * shown. First loads and searches both go through Load, which replaces the list, sets paging to
 * page 1 and sets the empty state. Every load holds the Blocker, and tapping an item closes the
 * screen with that item as the result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Comparers;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels
{
    /// <summary>
    /// Picks one element of a list that is searched as the user types (a street, a car brand, a responsible user...);
    /// the elements are ordered by <see cref="AutocompleteComparer"/> and the picked one is handed back as an <see cref="AutocompletePOCO"/>.
    /// </summary>
    public class AutocompleteViewModel : BaseListViewModel
    {
        private AbstractAutocompleteData _autocompleteData;
        private string _searchQuery;

        public AutocompleteType AutocompleteType { get; private set; }

        public MvxObservableCollection<AutocompletePOCO> ManagedItemsSource
        {
            get => ItemsSource as MvxObservableCollection<AutocompletePOCO>;
            set => ItemsSource = value;
        }

        public string SearchQuery
        {
            get => _searchQuery;
            set
            {
                // Setting the same text again does not search again. Each new text starts a search
                // without waiting for it, and the searches then wait in turn on the Blocker inside
                // Load.
                if (_searchQuery == value)
                {
                    return;
                }

                SetProperty(ref _searchQuery, value);
                _ = ServerCommandWrapperService.ServerCommandWrapperParallel(() => Search(value));
            }
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var autocompleteParameter = (parameter as AutocompleteViewModelParameter)?.Parameter;

            // With no parameter, the type falls back to the enum's default value.
            AutocompleteType = autocompleteParameter?.AutocompleteType ?? default;
            _autocompleteData = autocompleteParameter.GetAutocompleteData();
        }

        protected override Task FillItemsSourceTask()
        {
            return Load(() => _autocompleteData.Init());
        }

        protected override Task ReloadData()
        {
            return Search(SearchQuery);
        }

        private Task Search(string query)
        {
            return Load(() => _autocompleteData.Search(query ?? string.Empty));
        }

        protected override async Task LoadMore()
        {
            if (_autocompleteData is null || !CanLoadMore)
            {
                return;
            }

            await Blocker.WaitAsync().ConfigureAwait(false);
            IsMoreLoading = true;
            try
            {
                var result = await _autocompleteData.LoadMore(CurrentPage, CurrentLimit);
                if (!result.OperationSucceeded || result.Result is null)
                {
                    return;
                }

                // Items whose Id is already in the list are skipped, so pages that overlap do not
                // show the same item twice.
                var known = new HashSet<string>(ManagedItemsSource.Select(x => x.Id));
                var added = result.Result.Where(x => x != null && !known.Contains(x.Id)).Select(x => new AutocompletePOCO(x))
                    .OrderBy(x => x, AutocompleteComparer.Instance).ToList();

                CurrentPage++;
                // Paging stops when a page adds nothing new or comes back short. With a limit of
                // 20, a page of 20 items that are all already shown also stops it.
                CanLoadMore = added.Count > 0 && result.Result.Count >= CurrentLimit;
                ManagedItemsSource.AddRange(added);
            }
            finally
            {
                IsMoreLoading = false;
                Blocker.Release();
            }
        }

        protected override async Task SelectionChanged(object item)
        {
            if (!(item is AutocompletePOCO autocomplete))
            {
                return;
            }

            // Closes the screen with the picked item as the result, so the opening screen can read
            // it with Deserialize.
            await NavigationService.Close(this, new ViewModelResult(autocomplete));
        }

        private async Task Load(System.Func<Task<Common.Models.TryResult<List<AutocompleteItem>>>> load)
        {
            // With no data source, every load and search returns at once and leaves the list as it
            // is.
            if (_autocompleteData is null)
            {
                return;
            }

            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;
            try
            {
                var result = await load();
                if (!result.OperationSucceeded)
                {
                    // A failed load keeps the old list and shows the no-connection state.
                    EmptyData.State = EmptyViewState.NoInternetConnection;
                    return;
                }

                // Null items are dropped, and a null result gives an empty list.
                var items = result.Result?.Where(x => x != null).Select(x => new AutocompletePOCO(x))
                                .OrderBy(x => x, AutocompleteComparer.Instance).ToList()
                            ?? new List<AutocompletePOCO>();

                EmptyData.State = items.Count == 0 ? EmptyViewState.EmptyList : EmptyViewState.None;
                // The first page is already shown, so LoadMore goes on from page 1; CanLoadMore is
                // based on the count after null items were removed.
                CurrentPage = 1;
                CanLoadMore = items.Count >= CurrentLimit;
                ManagedItemsSource = new MvxObservableCollection<AutocompletePOCO>(items);
            }
            finally
            {
                IsLoading = false;
                Blocker.Release();
            }
        }
    }
}
