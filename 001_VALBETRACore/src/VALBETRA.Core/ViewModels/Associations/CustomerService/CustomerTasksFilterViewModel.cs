/*
 * Drives a filter screen for an association's customer-service tasks, made of four status toggles
 * and a list of task categories that can each be ticked. Prepare reads the association id and the
 * stored filter, so it must run before Initialize. Initialize copies the stored statuses into the
 * toggles and fetches the current categories from the API, restoring each category's saved flag.
 * The toggle commands flip status or category flags and keep AllCategoriesSelected in step with
 * the list. Saving rejects a filter with no status or no category, writes it through the filter
 * service and closes the screen with the update result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.CustomerService
{
    public class CustomerTasksFilterViewModel : BaseViewModel
    {
        private readonly ICustomerTasksFilterService _customerTasksFilterService;
        private readonly ICustomerServiceApiService _customerServiceApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;

        /// <summary>
        /// Set once in Prepare; it is the key for reading and writing the stored filter and for
        /// fetching categories from the API.
        /// </summary>
        private string _associationId;
        /// <summary>
        /// Snapshot taken in Prepare and read only by InitData; saving writes through UpdateFilter
        /// and does not change this object.
        /// </summary>
        private CustomerServiceFilterData _filterData;
        private bool _showNew;
        private bool _showInProgress;
        private bool _showDone;
        private bool _showCanceled;
        /// <summary>
        /// Stays null until the first successful category fetch; the null checks in InitData,
        /// SaveSettings and SelectAllCategories rely on that.
        /// </summary>
        private List<TaskCategoryPOCO> _itemsSource;
        private bool _allCategoriesSelected;
        private string _selectAllCategoriesText;
        
        public override string Title => GetText("OpenFiltersTitle");

        public CustomerTasksFilterViewModel(
            ICustomerTasksFilterService customerTasksFilterService,
            ICustomerServiceApiService customerServiceApiService, 
            IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _customerTasksFilterService = customerTasksFilterService;
            _customerServiceApiService = customerServiceApiService;
            _associationEmptyInfoService = associationEmptyInfoService;
            // Each handler is wrapped by GetParallelCommand; SelectCategoryCommand receives the
            // tapped TaskCategoryPOCO as its parameter.
            SaveFilterSettingsCommand = ServerCommandWrapperService.GetParallelCommand(SaveSettings);
            SelectNewCommand = ServerCommandWrapperService.GetParallelCommand(SelectNew);
            SelectInProgressCommand = ServerCommandWrapperService.GetParallelCommand(SelectInProgress);
            SelectDoneCommand = ServerCommandWrapperService.GetParallelCommand(SelectDone);
            SelectCanceledCommand = ServerCommandWrapperService.GetParallelCommand(SelectCanceled);
            SelectCategoryCommand = ServerCommandWrapperService.GetParallelCommand<TaskCategoryPOCO>(SelectCategory);
            SelectAllCategoriesCommand = ServerCommandWrapperService.GetParallelCommand(SelectAllCategories);
        }

        public bool ShowNew
        {
            get { return _showNew; }
            set { SetProperty(ref _showNew, value); }
        }

        public bool ShowInProgress
        {
            get { return _showInProgress; }
            set { SetProperty(ref _showInProgress, value); }
        }

        public bool ShowDone
        {
            get { return _showDone; }
            set { SetProperty(ref _showDone, value); }
        }

        public bool ShowCanceled
        {
            get { return _showCanceled; }
            set { SetProperty(ref _showCanceled, value); }
        }

        public List<TaskCategoryPOCO> ItemsSource
        {
            get { return _itemsSource; }
            set { SetProperty(ref _itemsSource, value); }
        }

        public bool AllCategoriesSelected
        {
            get { return _allCategoriesSelected; }
            set
            {
                SetProperty(ref _allCategoriesSelected, value);
                // The label is reassigned on every set, even when the value did not change. While
                // all categories are ticked it offers DeselectAll, otherwise SelectAll, so the
                // button always names the action it will perform.
                SelectAllCategoriesText = value ? GetText("CustomerService.Filter.DeselectAll") : GetText("CustomerService.Filter.SelectAll");
            }
        }

        public string SelectAllCategoriesText
        {
            get { return _selectAllCategoriesText; }
            set { SetProperty(ref _selectAllCategoriesText, value); }
        }
        
        public ICommand SelectNewCommand { get; }
        public ICommand SelectInProgressCommand { get; }
        public ICommand SelectDoneCommand { get; }
        public ICommand SelectCanceledCommand { get; }
        public ICommand SelectCategoryCommand { get; }
        public ICommand SaveFilterSettingsCommand { get; }
        public ICommand SelectAllCategoriesCommand { get; }
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // The navigation parameter carries the association id as a string.
            _associationId = parameter.Deserialize<string>();
            _filterData = _customerTasksFilterService.GetFilter(_associationId);
            // Built before Initialize so that InitData can change its State when the category
            // fetch fails.
            EmptyData = new EmptyData(InternetEmptyViewType.CustomerServiceCategories,
                _associationEmptyInfoService.GetEmptyInfoByAssociation(_associationId, AssociationInfoType.CustomerService));
        }
        
        public override async Task Initialize()
        {
            await InitData();
        }

        private async Task InitData()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                ShowNew = _filterData.ShowNew;
                ShowInProgress = _filterData.ShowInProgress;
                ShowDone = _filterData.ShowDone;
                ShowCanceled = _filterData.ShowCanceled;
                
                var result = await _customerServiceApiService.GetTaskCategoryHashes(_associationId);

                // A failed fetch keeps any list already on screen. The empty view changes only
                // when nothing is shown: the ServiceUnavailableError key maps to
                // ServiceUnavailable, and any other error maps to NoInternetConnection.
                if (!result.OperationSucceeded)
                {
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if (result.ErrorKey == AppSettings.ServiceUnavailableError)
                        {
                            EmptyData.State = EmptyViewState.ServiceUnavailable;
                        }
                        else
                        {
                            EmptyData.State = EmptyViewState.NoInternetConnection;
                        }
                    }
                    return;
                }

                ItemsSource = new List<TaskCategoryPOCO>(result.Result.Select(x =>
                {
                    return new TaskCategoryPOCO(x);
                }));

                foreach (var category in ItemsSource)
                {
                    // A category missing from the stored filter defaults to ticked. For example, a
                    // stored filter of {A: false} with the server returning A and B gives A
                    // unticked, B ticked and AllCategoriesSelected false.
                    var selectedCategory = _filterData.SelectedCategories.FirstOrDefault(x => x.CategoryHash == category.Hash);

                    if (selectedCategory == null)
                    {
                        category.Selected = true;
                    }
                    else
                    {
                        category.Selected = selectedCategory.Selected;
                    }
                }

                // All returns true for an empty list, so an empty category result leaves
                // AllCategoriesSelected true, while SaveSettings still rejects it.
                AllCategoriesSelected = ItemsSource.All(x => x.Selected);
            });
        }
        
        private async Task SaveSettings()
        {
            // At least one status must be on before anything is saved.
            if (!ShowNew 
                && !ShowInProgress 
                && !ShowDone 
                && !ShowCanceled)
            {
                await AsyncAlertFromResources("CustomerService.Filter.EmptyStatusesError");
                return;
            }
            
            // At least one category must be ticked; this also covers a fetch that never succeeded.
            if (ItemsSource == null ||
                ItemsSource.Count == 0 ||
                !ItemsSource.Any(x => x.Selected))
            {
                await AsyncAlertFromResources("CustomerService.Filter.EmptyCategoriesError");
                return;
            }

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {   
                // When every category is ticked, an empty list is saved instead of each hash.
                // Because InitData treats missing hashes as ticked, this reloads as all selected
                // and also ticks categories the server adds later. Otherwise every category is
                // saved with its flag, ticked or not.
                var categories = ItemsSource == null || ItemsSource.All(x => x.Selected)
                    ? new List<TaskCategoriesFilterCategory>()
                    : ItemsSource?.Select(x => new TaskCategoriesFilterCategory()
                                             {
                                                 CategoryHash = x.Hash, Selected = x.Selected
                                             })
                                  .ToList();

                var result = _customerTasksFilterService.UpdateFilter(_associationId,
                                                                     ShowNew,
                                                                     ShowInProgress,
                                                                     ShowDone,
                                                                     ShowCanceled,
                                                                     categories);
                // The UpdateFilter result is handed back to the caller as the close result.
                await NavigationService.Close(this, new ViewModelResult(result));
            });
        }
        
        /// <summary>
        /// The branch is chosen from the flag, not by counting ticks. A partial selection has the
        /// flag false, so pressing the button ticks everything. If ItemsSource is null, only the
        /// flag flips.
        /// </summary>
        private void SelectAllCategories()
        {
            if (AllCategoriesSelected)
            {
                ItemsSource?.ForEach(x => { x.Selected = false; });
                AllCategoriesSelected = false;
            }
            else
            {
                ItemsSource?.ForEach(x => { x.Selected = true; });
                AllCategoriesSelected = true;
            }
        }

        private void SelectCategory(TaskCategoryPOCO category)
        {
            // Assumes ItemsSource is loaded, since the category comes from it. The flag is then
            // recomputed over the whole list, so unticking one category makes it false.
            category.Selected = !category.Selected;
            AllCategoriesSelected = ItemsSource.All(x => x.Selected);
        }
        
        private void SelectNew()
        {
            // The status toggles only flip their flag; the check that at least one status is on
            // happens in SaveSettings.
            ShowNew = !ShowNew;
        }

        private void SelectInProgress()
        {
            ShowInProgress = !ShowInProgress;
        }
        
        private void SelectDone()
        {
            ShowDone = !ShowDone;
        }
        
        private void SelectCanceled()
        {
            ShowCanceled = !ShowCanceled;
        }
    }
}
