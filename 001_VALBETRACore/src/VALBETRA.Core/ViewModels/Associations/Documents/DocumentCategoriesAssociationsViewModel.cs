/*
 * Shows the document categories of one association and opens the documents screen for a tapped
 * category. Prepare keeps the association only when the parameter marks it active and sets up the
 * empty-view info. SyncData and ReloadData both run FillItemsSourceTask, which loads the
 * categories from the documents API under the shared Blocker and picks the empty-view state from
 * the result. SelectionChanged passes the association id and the chosen category on to
 * DocumentsAssociationViewModel.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Settings;
using VALBETRA.Core.ViewModels.Abstract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Extensions;
using MvvmCross;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Models.Documents;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;

namespace VALBETRA.Core.ViewModels.Associations.Documents
{
    public class DocumentCategoriesAssociationsViewModel : BaseListViewModel
    {
        private readonly IDocumentsApiService _documentsApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        /// <summary>
        /// Stays null unless the association was passed as active, and FillItemsSourceTask then
        /// shows an empty list without calling the API.
        /// </summary>
        private Association _association;

        public override string Title => GetText("DocumentsString");

        public DocumentCategoriesAssociationsViewModel(
            IDocumentsApiService documentsApiService,
            IAssociationEmptyInfoService associationEmptyInfoService)
        {
            _documentsApiService = documentsApiService;
            _associationEmptyInfoService = associationEmptyInfoService;
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var param = parameter.Deserialize<AssociationParameter>();
            var association = param.Association;
            if (param.IsActiveAssociation)
            {
                _association = association;
            }
            // The empty info is looked up with the passed association's id even when that
            // association was not stored as active.
            EmptyData = new EmptyData(
                InternetEmptyViewType.Documents,
                _associationEmptyInfoService.GetEmptyInfoByAssociation(
                    association?.Id,
                    AssociationInfoType.Documents));
        }

        protected override async Task SyncData()
        {
            await FillItemsSourceTask();
        }

        protected override async Task ReloadData()
        {
            await FillItemsSourceTask();
        }

        protected override async Task SelectionChanged(object item)
        {
            if (!(item is DocumentCategory category))
                return;

            // Categories starts as a one-entry trail whose only name is the "DocumentsString"
            // text, and the documents screen puts each category it opens in front of it.
            await NavigationService.Navigate<DocumentsAssociationViewModel, ViewModelParameter>(
                    new ViewModelParameter(new DocumentsViewModelParameter
                    {
                        OwnerId = _association.Id,
                        Category = category,
                        Categories = new List<DocumentCategoryDetails> {new DocumentCategoryDetails {Name = Resources.Translator.GetText("DocumentsString")}},
                    }));
        }

        protected override async Task FillItemsSourceTask()
        {
            // Blocker lets only one sync or reload fill the list at a time, and
            // ConfigureAwait(false) means the rest of the method may resume off the calling
            // thread.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (_association == null)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }
                var documents = await _documentsApiService.GetDocumentCategories(_association.Id);
                if (!documents.OperationSucceeded)
                {
                    // On failure the empty state changes only when nothing is shown, so a list
                    // from an earlier load stays visible after a failed refresh.
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        // Only the service-unavailable error key has its own state, and any other
                        // failure is shown as no internet connection.
                        if (documents.ErrorKey == AppSettings.ServiceUnavailableError)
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

                // An empty result clears the old items and shows the empty view, and any other
                // result hides the empty view before the new list is assigned.
                if (documents.Result.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }

                ItemsSource = documents.Result;
            });

            IsLoading = false;
            // Releasing the Blocker lets the next waiting sync or reload start.
            Blocker.Release();
        }
    }
}
