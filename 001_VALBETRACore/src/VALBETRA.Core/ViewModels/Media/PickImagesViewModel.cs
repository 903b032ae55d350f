/*
 * Backs an image picker over fetched gallery photos. Prepare reads whether several photos may be
 * chosen and the cap on how many. Initialize fetches every photo, shows them and builds a folder
 * list. Tapping a photo either closes the screen at once with that photo's path, or toggles it in
 * a path list that FinishPicking returns. The folder list starts with an all-images entry whose
 * FolderId is -1, then one entry per BucketId. Prepare has to run before Initialize, because
 * fetched photos are stamped with the multiple-selection flag set there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Extensions;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.ViewModels.Abstract;
using Extend;

namespace VALBETRA.Core.ViewModels.Media
{
    public class PickImagesViewModel : BaseListViewModel
    {
        private readonly IImageFetchService _imageFetchService;
        private bool _allowMultipleSelection;
        private int _maxPhotosCount;
        private List<Photo> _allPhotos;
        private int _selectedItemsCount;
        private bool _foldersOpened;
        private List<PhotoFolder> _folders;
        /// <summary>
        /// Paths of selected photos in the order they were picked. The cap counts this list, and
        /// FinishPicking returns it.
        /// </summary>
        private List<string> SelectedItems { get; } = new List<string>();

        public PickImagesViewModel(IImageFetchService imageFetchService)
        {
            _imageFetchService = imageFetchService;
            FinishPickingCommand = ServerCommandWrapperService.GetParallelCommand(FinishPicking);
            OpenFoldersSelectorCommand = ServerCommandWrapperService.GetParallelCommand(OpenFoldersSelector);
            FolderSelectedCommand = ServerCommandWrapperService.GetParallelCommand<PhotoFolder>(FolderSelected);
        }

        public System.Windows.Input.ICommand FinishPickingCommand { get; }
        public System.Windows.Input.ICommand OpenFoldersSelectorCommand { get; }
        public System.Windows.Input.ICommand FolderSelectedCommand { get; }

        public int SelectedItemsCount
        {
            get => _selectedItemsCount;
            set => SetProperty(ref _selectedItemsCount, value);
        }

        public bool FoldersOpened
        {
            get => _foldersOpened;
            set => SetProperty(ref _foldersOpened, value);
        }

        public List<PhotoFolder> Folders
        {
            get => _folders;
            set => SetProperty(ref _folders, value);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var viewModelParameter = parameter.Deserialize<PickImagesViewModelParameter>();
            _allowMultipleSelection = viewModelParameter.AllowMultipleSelection;
            _maxPhotosCount = viewModelParameter.MaxPhotosCount;
        }

        public override async Task Initialize()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                _allPhotos = await _imageFetchService.FetchImages();
                // Copies the flag that Prepare set onto each photo.
                _allPhotos.ForEach(x => { x.AllowMultipleSelection = _allowMultipleSelection; });
                ItemsSource = _allPhotos;
                SetFolders();
                Title = GetText("GalleryString");
            });
        }

        protected override async Task SelectionChanged(object item)
        {
            if (!(item is Photo photo))
            {
                return;
            }
            if (!_allowMultipleSelection)
            {
                // Single-selection mode returns just the tapped photo's path and never touches
                // SelectedItems.
                await NavigationService.Close(this, new ViewModelResult(photo.PathToPhoto));
                return;
            }
            // The cap blocks only new selections, so a selected photo can still be unselected when
            // the list is full. For example, with a cap of 10 and 10 paths held, tapping an
            // unselected photo shows the toast and changes nothing. Tapping a selected photo
            // removes it and drops the count to 9.
            if (SelectedItems.Count >= _maxPhotosCount && !photo.IsSelected)
            {
                UserInteractionService.ShowToast(GetText("Common.ChoosePhotos.10PhotosToast"));
                return;
            }


            photo.IsSelected = !photo.IsSelected;
            if (photo.IsSelected)
            {
                SelectedItems.Add(photo.PathToPhoto);
            }
            else
            {
                SelectedItems.Remove(photo.PathToPhoto);
            }

            // The count is copied into a bindable property because adding to or removing from the
            // List raises no change notification.
            SelectedItemsCount = SelectedItems.Count;
        }

        private async Task FinishPicking()
        {
            // Passes the list itself, which is empty if nothing was chosen.
            await NavigationService.Close(this, new ViewModelResult(SelectedItems));
        }

        private void SetFolders()
        {
            var folders = new List<PhotoFolder>
            {
                new PhotoFolder
                {
                    FolderName = GetText("Common.AllImages"),
                    ThumbnailPhoto = _allPhotos.FirstOrDefault()?.PathToPhoto,
                    PhotosCount = _allPhotos.Count,
                    FolderId = -1
                }
            };
            // Distinct keeps one photo per BucketId, and that photo's path becomes the folder
            // thumbnail; folders are sorted by bucket name. For example, photos in buckets 5, 5
            // and 7 give the all-images entry with count 3, then folder 5 with count 2 and folder
            // 7 with count 1.
            foreach (var photo in _allPhotos.Distinct(x => x.BucketId).OrderBy(x => x.BucketName))
            {
                folders.Add(new PhotoFolder
                {
                    FolderId = photo.BucketId,
                    FolderName = photo.BucketName,
                    PhotosCount = _allPhotos.Count(x => x.BucketId == photo.BucketId),
                    ThumbnailPhoto = photo.PathToPhoto
                });
            }

            Folders = folders;
        }

        private void FolderSelected(PhotoFolder photoFolder)
        {
            // The id -1 matches the all-images entry built in SetFolders and restores the full
            // list.
            if (photoFolder.FolderId == -1)
            {
                ItemsSource = _allPhotos;
                Title = GetText("GalleryString");
            }
            else
            {
                // The filter builds a new list over the same Photo objects, so IsSelected flags
                // carry over when the user switches folders.
                ItemsSource = _allPhotos.Where(x => x.BucketId == photoFolder.FolderId).ToList();
                Title = photoFolder.FolderName;
            }
            FoldersOpened = false;
        }

        private void OpenFoldersSelector()
        {
            // The same command both opens and closes the folder pane; FolderSelected always closes
            // it.
            FoldersOpened = !FoldersOpened;
        }
    }
}
