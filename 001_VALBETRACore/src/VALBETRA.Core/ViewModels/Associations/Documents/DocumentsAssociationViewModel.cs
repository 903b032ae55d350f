/*
 * Shows one document category of an association as its subcategories followed by its documents,
 * paged from the documents API. Prepare reads the owner id, the current category and the
 * breadcrumb list from the parameter. FillItemsSourceTask builds the first page and LoadMore
 * appends later pages, both under the shared Blocker and both driven by CurrentPage and
 * CanLoadMore. Tapping a subcategory opens another instance of this view model one level deeper
 * with a longer breadcrumb list, and tapping a document downloads it and opens it. Picking a
 * breadcrumb entry stores its id in CategoryToCloseId and closes this screen.
 */
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using Xamarin.Essentials;
using System.Linq;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Documents;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Core.ViewModels.Associations.Documents
{
    public class DocumentsAssociationViewModel : BaseListViewModel
    {
        private readonly IDocumentsApiService _documentsApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        private readonly IOpenFileService _openFileService;
        public DocumentCategory Category { get; private set; }
        /// <summary>
        /// Set only by DocumentTreeSelected just before this screen closes, and an entry with no id
        /// gives an empty string.
        /// </summary>
        public string CategoryToCloseId { get; private set; }

        public DocumentsAssociationViewModel(
            IDocumentsApiService documentsApiService,
            IAssociationEmptyInfoService associationEmptyInfoService,
            IOpenFileService openFileService)
        {
            _documentsApiService = documentsApiService;
            _associationEmptyInfoService = associationEmptyInfoService;
            _openFileService = openFileService;
            // Both commands are built by ServerCommandWrapperService as parallel commands.
            OpenCloseMenuCommand = ServerCommandWrapperService.GetParallelCommand(OpenCloseMenu);
            DocumentTreeSelectedCommand = ServerCommandWrapperService.GetParallelCommand<DocumentCategoryDetails>(DocumentTreeSelected);
        }

        #region Helper

        private void OpenCloseMenu()
        {
            MenuOpened = !MenuOpened;
        }

        #endregion Helper

        #region Properties

        /// <summary>
        /// Typed view of ItemsSource. It is null until FillItemsSourceTask assigns its
        /// MvxObservableCollection, and LoadMore appends through it.
        /// </summary>
        public MvxObservableCollection<DocumentCategoryPOCO> ManagedItemsSource => ItemsSource as MvxObservableCollection<DocumentCategoryPOCO>;
        /// <summary>
        /// Breadcrumb trail of the categories above this one, newest first, as received in the
        /// navigation parameter.
        /// </summary>
        public List<DocumentCategoryDetails> DocumentTreeList { get; set; }

        private bool _menuOpened;
        /// <summary>
        /// Toggled by OpenCloseMenuCommand, with bound views notified through SetProperty.
        /// </summary>
        public bool MenuOpened
        {
            get { return _menuOpened; }
            set { SetProperty(ref _menuOpened, value); }
        }

        #endregion Properties

        #region Commands

        public ICommand OpenCloseMenuCommand { get; }
        public ICommand DocumentTreeSelectedCommand { get; }

        #endregion Commands

        #region Methods

        protected override async Task ReloadData()
        {
            await FillItemsSourceTask();
        }

        protected override async Task SelectionChanged(object item)
        {
            if (!(item is DocumentCategoryPOCO documentCategory))
            {
                return;
            }

            // A row that is not a document is a subcategory, and it opens in a new instance of
            // this same view model.
            if (!documentCategory.IsDocument)
            {
                // The child screen's trail puts this screen's category in front. For example, a
                // trail of ["Documents"] on category A becomes [A, "Documents"] when a subcategory
                // of A is opened.
                var list = DocumentTreeList.Clone();
                list.Insert(0, Category.Category);

                await NavigationService.Navigate<DocumentsAssociationViewModel, ViewModelParameter>(
                        new ViewModelParameter(new DocumentsViewModelParameter
                        {
                            OwnerId = _associationId,
                            Category = documentCategory.Category,
                            Categories = list

                        }));
                return;
            }

            // A document is fetched through IDownloadFileService by file id and name, and an alert
            // is shown when no local path comes back.
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(
                async () =>
                {
                    var path = await Mvx.IoCProvider.Resolve<IDownloadFileService>()
                        .TryCheckFileAndDownload(documentCategory.Document.FileId, documentCategory.Document.Name);
                    if (!path.OperationSucceeded)
                    {
                        await AsyncAlertFromResources("FailedGetFile");
                        return;
                    }

                    _openFileService.OpenFile(path.Result, documentCategory.Document.Name);
                });
        }
        /// <summary>
        /// Owner id of the association, used for every documents request and for the empty-view
        /// lookup.
        /// </summary>
        private string _associationId;

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var param = parameter.Deserialize<DocumentsViewModelParameter>();
            _associationId = param.OwnerId;
            Category = param.Category;
            DocumentTreeList = param.Categories;
            // Category.Category supplies both the title and the category id used for every
            // documents request.
            Title = Category.Category.Name;
            EmptyData = new EmptyData(
                InternetEmptyViewType.Documents,
                _associationEmptyInfoService.GetEmptyInfoByAssociation(
                    _associationId,
                    AssociationInfoType.Documents));
        }

        protected override async Task SyncData()
        {
            await FillItemsSourceTask();
        }

        protected override async Task FillItemsSourceTask()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // The first page is always requested as page 0 with 20 items.
                var documents = await _documentsApiService.GetDocuments(_associationId, Category.Category.Id, 0, 20);
                if (!documents.OperationSucceeded)
                {
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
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

                // CurrentPage is reset to 0 and raised to 1 once the first page is in, so the next
                // LoadMore asks for page 1.
                CurrentPage = 0;
                // The empty view appears only when there are no documents and no subcategories, so
                // a category that holds only subcategories still counts as filled.
                if (documents.Result.Content.Count == 0 && (Category.Categories?.Count ?? 0) == 0)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }


                // Subcategories come first and documents after them, each wrapped in a
                // DocumentCategoryPOCO.
                var managedItems = new List<DocumentCategoryPOCO>(Category.Categories?.Select(x => new DocumentCategoryPOCO(x)).ToList() ?? new List<DocumentCategoryPOCO>());
                managedItems.AddRange(documents.Result.Content.Select(x => new DocumentCategoryPOCO(x)).ToList());

                ItemsSource = new MvxObservableCollection<DocumentCategoryPOCO>(managedItems);

                CurrentPage++;
                // A full page means more may follow. With a CurrentLimit of 20, 20 documents set
                // CanLoadMore to true and 7 set it to false.
                CanLoadMore = documents.Result.Content.Count >= CurrentLimit;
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
                // CanLoadMore is checked after the Blocker is taken, so a load waiting behind a
                // refresh sees the refreshed value.
                if (!CanLoadMore)
                    return;

                var documents = await _documentsApiService.GetDocuments(_associationId, Category.Category.Id, CurrentPage, CurrentLimit);
                // A failed page leaves CurrentPage and CanLoadMore unchanged, so the next attempt
                // asks for the same page again.
                if (!documents.OperationSucceeded)
                    return;

                CurrentPage++;
                ManagedItemsSource.AddRange(documents.Result.Content.Select(x => new DocumentCategoryPOCO(x)));
                CanLoadMore = documents.Result.Content.Count >= CurrentLimit;
            });

            IsMoreLoading = false;
            Blocker.Release();
        }

        private async Task DocumentTreeSelected(DocumentCategoryDetails categoryDetails)
        {
            // Close is called without a result, so CategoryToCloseId is the only trace the pick
            // leaves.
            CategoryToCloseId = categoryDetails.Id ?? string.Empty;
            await NavigationService.Close(this);
        }

        #endregion Methods
    }
}
