/*
 * Shows a paged list of one association's customer service tasks, filtered by category, status and
 * an own-only toggle, and keeps that list in step with task events from the notification hub.
 * Prepare stores the association only when it is active, decides whether tasks may be added and
 * loads the saved filter. FillItemsSourceTask loads the first page and LoadMore appends later
 * pages, with Blocker making the two run one at a time. Changing the filter or the own-only toggle
 * clears the list and calls Initialize; the hub handlers subscribed in the constructor patch the
 * loaded items in place and are removed in OnDestroy.
 */
namespace VALBETRA.Core.ViewModels.Associations.CustomerService
{
    using VALBETRA.Core.Common.Enums;
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Settings;
    using VALBETRA.Core.Units.Associations.API.Interfaces;
    using VALBETRA.Core.Units.Associations.Helpers;
    using VALBETRA.Core.Units.Associations.Interfaces;
    using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
    using VALBETRA.Core.Units.Associations.Models.CustomerService;
    using VALBETRA.Core.Units.Associations.Models.POCO;
    using VALBETRA.Core.Units.Associations.Models.UserAddresses;
    using VALBETRA.Core.Units.Associations.ViewModelParameters;
    using VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService;
    using VALBETRA.Core.ViewModels.Abstract;
    using VALBETRA.Core.ViewModels.Associations.CustomerService.AddEditTask;
    using Extend;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    public class CustomerServiceViewModel : BaseListViewModel
    {
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        private readonly ICustomerServiceApiService _customerServiceApiService;
        private readonly ICustomerTasksFilterService _customerTasksFilterService;

        /// <summary>
        /// Stays null when the association passed in is not active; the list then shows the empty
        /// state and AddNewTask does nothing.
        /// </summary>
        private Association _association;
        /// <summary>
        /// Saved filter for the association; its categories and statuses go into every page
        /// request, and FiltersActive picks the empty-state text.
        /// </summary>
        private CustomerServiceFilterData _filterData;

        private bool _ownOnly;
        private bool _isLoaded;
        private bool _canAddTask;
        private bool _scrollToTop;
        private bool _refreshList;

        public override string Title => GetText("CustomerService.ListTitle");

        public CustomerServiceViewModel(IAssociationEmptyInfoService associationEmptyInfoService,
                                        ICustomerServiceApiService customerServiceApiService,
                                        ICustomerTasksFilterService customerTasksFilterService)
        {
            this._associationEmptyInfoService = associationEmptyInfoService;
            this._customerServiceApiService = customerServiceApiService;
            this._customerTasksFilterService = customerTasksFilterService;

            // These subscriptions must be matched by the removals in OnDestroy, or the hub keeps
            // calling into this view model after its view is gone.
            NotificationHubService.OnTaskSubscribersChanged += TaskSubscribersChanged;
            NotificationHubService.OnTaskAdded += TaskAdded;
            NotificationHubService.OnTaskEdited += TaskEdited;
            NotificationHubService.OnTaskDeleted += TaskDeleted;

            AddNewTaskCommand = ServerCommandWrapperService.GetParallelCommand(AddNewTask);
            OpenListFilterCommand = ServerCommandWrapperService.GetParallelCommand(OpenFilter);
            SwitchListCommand = ServerCommandWrapperService.GetParallelCommand(SwitchList);
        }

        public bool OwnOnly
        {
            get => _ownOnly;
            set => this.SetProperty(ref _ownOnly, value);
        }

        /// <summary>
        /// Typed view of ItemsSource; it is null while ItemsSource is null or of another collection
        /// type, hence the null checks in the handlers.
        /// </summary>
        public MvxObservableCollection<SimpleTaskPOCO> ManagedItemsSource => ItemsSource as MvxObservableCollection<SimpleTaskPOCO>;
        public bool IsLoaded
        {
            get => _isLoaded;
            set => this.SetProperty(ref _isLoaded, value);
        }
        public bool CanAddTask
        {
            get => _canAddTask;
            set => this.SetProperty(ref _canAddTask, value);
        }
        /// <summary>
        /// Nothing else signals a change of this value, so OpenFilter raises it by hand after
        /// reloading the filter.
        /// </summary>
        public bool FilterActive => _filterData.FiltersActive;
        public bool ScrollToTop
        {
            get => _scrollToTop;
            set => this.SetProperty(ref _scrollToTop, value);
        }
        /// <summary>
        /// Unlike SetProperty, this setter raises the change every time, so setting true again
        /// after an earlier edit still reaches the view.
        /// </summary>
        public bool RefreshList
        {
            get => _refreshList;
            set
            {
                _refreshList = value;
                base.RaisePropertyChanged(nameof(RefreshList));
            }
        }

        public ICommand AddNewTaskCommand { get; }
        public ICommand OpenListFilterCommand { get; }
        public ICommand SwitchListCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            AssociationParameter parameters = parameter.Deserialize<AssociationParameter>();
            Association association = parameters.Association;

            // For an inactive association _association is left unset, so the list stays empty and
            // adding is disabled.
            if (parameters.IsActiveAssociation)
            {
                this._association = association;
                // Adding is allowed when the association has apartments or the user holds
                // ORDER_MANAGER; an active association with no apartments still allows adding for
                // an order manager.
                if ((association != null && association.Apartments.IsNullOrEmpty() == false)
                    || AssociationPermissionHelper.PermissionEnabled(association?.Id, Permission.ORDER_MANAGER))
                {
                    CanAddTask = true;
                }
                else
                {
                    CanAddTask = false;
                }
            }
            else
            {
                CanAddTask = false;
            }

            // The filter is looked up with the stored association id, which is null for an
            // inactive association, while the empty-view info uses the id of the association
            // passed in.
            _filterData = _customerTasksFilterService.GetFilter(this._association?.Id);
            EmptyData = new EmptyData(InternetEmptyViewType.CustomerService,
                                      _associationEmptyInfoService.GetEmptyInfoByAssociation(association?.Id, Units.Associations.Enums.AssociationInfoType.CustomerService));
        }

        protected override async Task FillItemsSourceTask()
        {
            // Blocker keeps a first-page load and a page append from interleaving, so LoadMore
            // never works with a page counter that a reload is resetting.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Reset first so that, whatever the result, a later LoadMore does not continue
                // from an old page.
                CurrentPage = 0;

                if (_association == null)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }

                // The first request always asks for page 0 with size 20, while CanLoadMore below
                // compares with CurrentLimit, so paging only continues as expected when
                // CurrentLimit is also 20.
                TryApiResult<PageableResponse<SimpleTask>> tasksListRequest = await _customerServiceApiService.GetTasksList(this._association.Id, 
                                                                                                                            _filterData.GetSelectedCategories, 
                                                                                                                            _filterData.CustomerTaskStatuses, OwnOnly,
                                                                                                                            0, 20);

                // A failed request keeps any items already shown and sets an error state only when
                // the list is empty.
                if (!tasksListRequest.OperationSucceeded)
                {
                    IsLoaded = false;
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if (tasksListRequest.ErrorKey == AppSettings.ServiceUnavailableError)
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

                // An empty page means "no tasks" when no filter or own-only is on, and "no
                // matches" otherwise; in the second case IsLoaded stays true.
                if (tasksListRequest.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    if (FilterActive == false && OwnOnly == false)
                    {
                        IsLoaded = false;
                        EmptyData.State = EmptyViewState.EmptyList;
                    }
                    else
                    {
                        IsLoaded = true;
                        EmptyData.State = EmptyViewState.EmptySearch;
                    }
                }
                else
                {
                    IsLoaded = true;
                    EmptyData.State = EmptyViewState.None;
                }
                // The counter becomes 1, so the next LoadMore asks for page 1.
                CurrentPage++;
                ItemsSource = new MvxObservableCollection<SimpleTaskPOCO>(tasksListRequest.Result.Content.Select(x => new SimpleTaskPOCO(x)));
                // With CurrentLimit 20, a page of 20 tasks enables LoadMore and a page of 13 ends
                // paging; a last page of exactly 20 costs one extra request that returns fewer.
                CanLoadMore = tasksListRequest.Result.Content.Count >= CurrentLimit;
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
                // Checked after taking Blocker, so a LoadMore queued behind a reload sees the
                // CanLoadMore that the reload set.
                if (!CanLoadMore)
                    return;

                TryApiResult<PageableResponse<SimpleTask>> tasksListRequest = await _customerServiceApiService.GetTasksList(this._association.Id, 
                                                                                                                            _filterData.GetSelectedCategories,
                                                                                                                            _filterData.CustomerTaskStatuses, OwnOnly, 
                                                                                                                            CurrentPage, CurrentLimit);

                // On failure the page counter and CanLoadMore are unchanged, so the next attempt
                // requests the same page again.
                if (!tasksListRequest.OperationSucceeded)
                    return;

                CurrentPage++;
                // Appends to the collection created by the first-page load rather than replacing
                // it, keeping the scroll position.
                ManagedItemsSource.AddRange(tasksListRequest.Result.Content.Select(x => new SimpleTaskPOCO(x)));
                CanLoadMore = tasksListRequest.Result.Content.Count >= CurrentLimit;
            });

            IsMoreLoading = false;
            Blocker.Release();
        }

        protected override Task ReloadData() => FillItemsSourceTask();

        private async Task OpenFilter()
        {
            // The filter view returns a bool saying whether to reload; a null result or false
            // leaves the list untouched.
            ViewModelResult result = await NavigationService.Navigate<CustomerTasksFilterViewModel, ViewModelParameter, ViewModelResult>(new ViewModelParameter(_association.Id));

            if (result == null)
                return;

            bool refresh = result.Deserialize<bool>();
            if (!refresh)
                return;

            // The new filter is read back from the filter service, not from the result, before the
            // list is rebuilt.
            _filterData = _customerTasksFilterService.GetFilter(_association.Id);
            await RaisePropertyChanged(nameof(FilterActive));
            ManagedItemsSource?.Clear();
            await Initialize();
        }
        protected override async Task SelectionChanged(object item)
        {
            if (!(item is SimpleTaskPOCO x))
                return;

            await this.NavigationService.Navigate<OpenedTaskViewModel, ViewModelParameter>(new ViewModelParameter(
                                                                                                new OpenTaskViewModelParameter()
                                                                                                {
                                                                                                    SimpleTask = x.Task
                                                                                                }));
        }
        /// <summary>
        /// Toggling changes the query, so the old items are dropped before the list is loaded
        /// again.
        /// </summary>
        private async Task SwitchList()
        {
            OwnOnly = !OwnOnly;
            ManagedItemsSource?.Clear();
            await Initialize();
        }
        private async Task AddNewTask()
        {
            if (_association == null)
                return;

            // Order managers get the admin editor and everyone else the user editor, with the same
            // create parameter.
            if (AssociationPermissionHelper.PermissionEnabled(_association?.Id, Permission.ORDER_MANAGER))
            {
                await NavigationService.Navigate<AdminAddEditTaskViewModel, ViewModelParameter>(new ViewModelParameter(new AddTaskViewModelParameter()
                {
                    Association = _association,
                    OperationType = OperationType.Create
                }));
            }
            else
            {
                await NavigationService.Navigate<UserAddEditTaskViewModel, ViewModelParameter>(new ViewModelParameter(new AddTaskViewModelParameter()
                {
                    Association = _association,
                    OperationType = OperationType.Create
                }));
            }
        }

        /// <summary>
        /// Only tasks already in the loaded list are updated; events for tasks on unloaded pages
        /// are ignored.
        /// </summary>
        private void TaskSubscribersChanged(object sender, SubscribeData subscribeData)
        {
            SimpleTaskPOCO task = ManagedItemsSource?.FirstOrDefault(x => x.Id == subscribeData.TaskId);
            if (task == null)
                return;

            task.Subscribed = subscribeData.Subscribed;
            task.SubscribersCount = subscribeData.SubscribersCount;
        }
        /// <summary>
        /// The new task goes to the top whatever filter or own-only setting is active.
        /// </summary>
        private void TaskAdded(object sender, SimpleTask task)
        {
            EmptyData.State = EmptyViewState.None;
            IsLoaded = true;

            // When there is no list, a new collection is created and the method returns before
            // asking the view to scroll.
            if (ManagedItemsSource == null)
            {
                ItemsSource = new MvxObservableCollection<SimpleTaskPOCO>() { new SimpleTaskPOCO(task) };
                return;
            }
            else if (ManagedItemsSource.Count > 0)
            {
                ManagedItemsSource.Insert(0, new SimpleTaskPOCO(task));
            }
            else
            {
                ItemsSource = new MvxObservableCollection<SimpleTaskPOCO>() { new SimpleTaskPOCO(task) };
            }

            // The change is raised again by hand because SetProperty stays silent when ScrollToTop
            // is already true from an earlier add.
            ScrollToTop = true;
            base.RaisePropertyChanged(nameof(ScrollToTop));
        }
        private void TaskEdited(object sender, FullTask task)
        {
            SimpleTaskPOCO taskPOCO = ManagedItemsSource?.FirstOrDefault(x => x.Id == task.Id);
            if (taskPOCO == null)
                return;

            taskPOCO.Update(task);
            // The item is updated in place, so RefreshList is what tells the view to redraw it.
            RefreshList = true;
        }
        private void TaskDeleted(object sender, string taskId)
        {
            SimpleTaskPOCO task = ManagedItemsSource?.FirstOrDefault(x => x.Id == taskId);
            if(task == null)
                return;

            ManagedItemsSource.Remove(task);
            // Removing the last item sets the same empty states as the first-page load, though
            // IsLoaded is only changed when no filter or own-only is on.
            if (ManagedItemsSource.Count > 0)
                return;

            if (FilterActive == false && OwnOnly == false)
            {
                IsLoaded = false;
                EmptyData.State = EmptyViewState.EmptyList;
            }
            else
            {
                EmptyData.State = EmptyViewState.EmptySearch;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            NotificationHubService.OnTaskSubscribersChanged -= TaskSubscribersChanged;
            NotificationHubService.OnTaskAdded -= TaskAdded;
            NotificationHubService.OnTaskEdited -= TaskEdited;
            NotificationHubService.OnTaskDeleted -= TaskDeleted;
        }
    }
}
