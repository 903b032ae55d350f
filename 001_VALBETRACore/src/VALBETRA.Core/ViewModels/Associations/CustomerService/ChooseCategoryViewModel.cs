/*
 * Loads the task categories of one association and lets the user pick one, closing this view with
 * the chosen category as its result. Prepare reads the association from the navigation parameter
 * and builds the empty-view data, which FillItemsSourceTask needs, so Prepare must run first.
 * Initialize and ReloadData both go through FillItemsSourceTask, which either replaces ItemsSource
 * with the API result or sets an empty-view state.
 */
namespace VALBETRA.Core.ViewModels.Associations.CustomerService
{
    using VALBETRA.Core.Common.Enums;
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Settings;
    using VALBETRA.Core.Units.Associations.API.Interfaces;
    using VALBETRA.Core.Units.Associations.Interfaces;
    using VALBETRA.Core.Units.Associations.Models.CustomerService;
    using VALBETRA.Core.Units.Associations.Models.UserAddresses;
    using VALBETRA.Core.Units.Associations.ViewModelParameters;
    using VALBETRA.Core.ViewModels.Abstract;
    using MvvmCross.Commands;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class ChooseCategoryViewModel : BaseListViewModel
    {
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        private readonly ICustomerServiceApiService _customerServiceApiService;

        private Association _association;

        public override string Title => GetText("CustomerService.AddTask.CategoryPlaceholder");

        public ChooseCategoryViewModel(IAssociationEmptyInfoService associationEmptyInfoService,
                                       ICustomerServiceApiService customerServiceApiService)
        {
            this._associationEmptyInfoService = associationEmptyInfoService;
            this._customerServiceApiService = customerServiceApiService;
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // A null Association is tolerated here; the fill then shows the empty-list state
            // instead of calling the API.
            AssociationParameter parameters = parameter.Deserialize<AssociationParameter>();
            _association = parameters.Association;

            EmptyData = new EmptyData(InternetEmptyViewType.CustomerService,
                                      _associationEmptyInfoService.GetEmptyInfoByAssociation(_association?.Id, Units.Associations.Enums.AssociationInfoType.CustomerService));
        }

        public override async Task Initialize()
        {
            await this.ServerCommandWrapperService.ServerCommandWrapperParallel(FillItemsSourceTask);
        }

        protected override async Task FillItemsSourceTask()
        {
            await this.ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (_association == null)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }

                TryApiResult<List<TaskCategory>> taskListRequest = await _customerServiceApiService.GetTaskCategories(this._association.Id);

                // On failure, categories already shown stay visible; an error state appears only
                // when nothing is loaded, and any error key other than the service-unavailable one
                // is shown as a missing connection.
                if (!taskListRequest.OperationSucceeded)
                {
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if (taskListRequest.ErrorKey == AppSettings.ServiceUnavailableError)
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

                EmptyData.State = EmptyViewState.None;
                // The list is replaced wholesale, not appended to, so a reload never duplicates
                // categories.
                ItemsSource = new List<TaskCategory>(taskListRequest.Result);
            });
        }

        protected override async Task ReloadData()
        {
            // IsLoading brackets the reload so the view can show progress around the fill.
            IsLoading = true;
            await this.FillItemsSourceTask();
            IsLoading = false;
        }

        protected override async Task SelectionChanged(object item)
        {
            // Anything that is not a TaskCategory, including null, is ignored.
            if (!(item is TaskCategory taskCategory))
                return;

            // The selected category goes back to the caller as the close result.
            await this.NavigationService.Close(this, new ViewModelResult(taskCategory));
        }
    }
}
