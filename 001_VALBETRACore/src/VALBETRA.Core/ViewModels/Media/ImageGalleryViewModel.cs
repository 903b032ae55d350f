/*
 * Swipeable gallery built from image ids, showing a "page / count" subtitle, a details toggle and
 * sharing of the current image. Prepare turns each id into an ImageData with an original-size path
 * and a middle-size loading path, then sets the starting page. Changing CurrentPage refreshes
 * SubTitle. ImageLoadedMessage events from the messenger set IsLoaded only when they concern the
 * current page. ShareImage uses the cached file of the current page's original-size image.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.Media
{
	public class ImageGalleryViewModel : BaseViewModel
	{
		private readonly IImageHelperService _imageHelperService;

		private List<ImageData> _itemsSource;
		private string _subTitle;
		private bool _isLoaded;
		/// <summary>
		/// Starts at -1 so the first assignment in Prepare, even page 0, counts as a change and
		/// fills SubTitle.
		/// </summary>
		private int _currentPage = -1;
		private bool _showDetailsInfo = true;

		public ImageGalleryViewModel(IImageHelperService imageHelperService,
			IStorageOperationService storageOperationService)
		{
			_imageHelperService = imageHelperService;
			PageChangedCommand = ServerCommandWrapperService.GetParallelCommand<int>(PageChanged);
			ShowDetailsInfoCommand = ServerCommandWrapperService.GetParallelCommand(ShowDetailsChanged);
			ShareImageCommand = ServerCommandWrapperService.GetParallelCommand(ShareImage);
			
			// IndexOf locates the message's ImageData in the list; an image not in the list yields
			// -1.
			Subscriptions.Add(Messenger.Subscribe<ImageLoadedMessage>(msg =>
			{
				ImageForIndexLoaded(ItemsSource.IndexOf(msg.ImageData));
			}));
		}

		public List<ImageData> ItemsSource
		{
			get => _itemsSource;
			set => SetProperty(ref _itemsSource, value);
		}

		public int CurrentPage
		{
			get => _currentPage;
			set
			{
				// SetProperty returns true only for a real change, so the subtitle is not rebuilt
				// for the same page.
				if (SetProperty(ref _currentPage, value))
				{
					UpdateCurrentPhoto();
				}
			}
		}

		public string SubTitle
		{
			get => _subTitle;
			set => SetProperty(ref _subTitle, value);
		}

		public bool ShowDetailsInfo
		{
			get => _showDetailsInfo;
			set => SetProperty(ref _showDetailsInfo, value);
		}

		public bool IsLoaded
		{
			get => _isLoaded;
			set => SetProperty(ref _isLoaded, value);
		}

		public ICommand PageChangedCommand { get; }
		public ICommand ShowDetailsInfoCommand { get; }
		public ICommand ShareImageCommand { get; set; }

		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);
			var galleryParam = parameter.Deserialize<ImageGalleryParameter>();
			
			Title = galleryParam.Title;
			// Null ImageIds give an empty gallery rather than a null list.
			ItemsSource = galleryParam.ImageIds?.Select(x => new ImageData
			{
				ImagePath = x.GetImagesUri(PhotoSize.Original),
				LoadingImagePath = x.GetImagesUri(PhotoSize.Middle)
			}).ToList() ?? new List<ImageData>();

			CurrentPage = galleryParam.SelectedPage;
		}

		public void PageChangedInternal(int index)
		{
			// Writes the field directly, so no CurrentPage change is raised and SubTitle is not
			// refreshed. IsLoaded takes the new item's own flag.
			_currentPage = index;
			IsLoaded = ItemsSource[CurrentPage].IsLoaded;
		}

		public void ImageForIndexLoaded(int loadedIndex)
		{
			// Loads of off-screen pages are ignored, so IsLoaded always reflects the visible
			// image.
			if (loadedIndex != CurrentPage)
			{
				return;
			}

			IsLoaded = true;
		}
		
		private void UpdateCurrentPhoto()
		{
			// Pages are zero-based internally: CurrentPage 2 of 5 items shows "3 / 5".
			SubTitle = $"{CurrentPage + 1} / {ItemsSource.Count}";
		}
		
		private void PageChanged(int toPage)
		{
			CurrentPage = toPage;
		}
		
		private void ShowDetailsChanged()
		{
			ShowDetailsInfo = !ShowDetailsInfo;
		}
		
		private async Task ShareImage()
		{
			if (!IsLoaded)
			{
				return;
			}

			// Shares the original-size image, not the middle-size loading one.
			var imagePath = ItemsSource[CurrentPage].ImagePath;
			
			var filePath = await _imageHelperService.GetImageDataFromCache(imagePath);
			if (filePath == null)
			{
				await AsyncAlertFromResources("Common.ShareImageError");
				return;
			}

			await Share.RequestAsync(new ShareFileRequest(GetText("Common.ShareImageTitle"),
				new ShareFile(filePath)));
		}
	}
}
