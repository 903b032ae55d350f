/*
 * Lets the user pick gallery photos or a single file, then closes with a
 * ChooseMediaViewModelResult describing the choice. Prepare reads the selection options from the
 * navigation parameter. Initialize loads the device images through an IImageFetchService resolved
 * from the IoC container. PhotoSelected builds the SelectedItems path list that SendPhotos hands
 * to PhotosTakenAsync. A picked file goes through FileTakenAsync, which copies it to a temp folder
 * and sends it at once unless a description is allowed; in that case SendFileCommand sends it
 * later. Each close method here sets Closed only after the navigation close has finished.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;
using MvvmCross;
using Xamarin.Essentials;
using DevicePlatform = VALBETRA.Core.Common.Enums.DevicePlatform;

namespace VALBETRA.Core.ViewModels.Media
{
	public class ChooseMediaViewModel : BaseFilePickerViewModel
	{
		private readonly IPlatformService _platformService;
		private readonly IStorageOperationService _storageOperationService;

		private string _photoDescription;
		private string _fileDescription;
		private string _fileName;
		private string _fileSize;
		private List<Photo> _itemsSource;
		private int _selectedItemsCount;

		public ChooseMediaViewModel(IPlatformService platformService,
			IStorageOperationService storageOperationService)
		{
			_platformService = platformService;
			_storageOperationService = storageOperationService;
			
			CloseCommand = ServerCommandWrapperService.GetParallelCommand(Close);
			
			SendFileCommand = ServerCommandWrapperService.GetParallelCommand(SendFile);
			
			PhotosSelectedCommand = ServerCommandWrapperService
				.GetParallelCommand<List<string>>(PhotosTakenAsync);
			PhotoSelectedCommand = ServerCommandWrapperService.GetParallelCommand<Photo>(PhotoSelected);
			SendPhotosCommand = ServerCommandWrapperService.GetParallelCommand(SendPhotos);
		}

		public bool Closed { get; set; }
		
		public bool AllowFilePicking { get; set; }

		public bool AllowDescription { get; set; }

		public string PhotoDescription
		{
			get => _photoDescription;
			set => SetProperty(ref _photoDescription, value);
		}

		public string FileDescription
		{
			get => _fileDescription;
			set => SetProperty(ref _fileDescription, value);
		}

		public string FileName
		{
			get => _fileName;
			set => SetProperty(ref _fileName, value);
		}

		public string FileSize
		{
			get => _fileSize;
			set => SetProperty(ref _fileSize, value);
		}

		private string FilePath { get; set; }

		/// <summary>
		/// Photo paths in the order they were tapped. In single-selection mode it receives exactly
		/// one path before sending.
		/// </summary>
		private List<string> SelectedItems { get; } = new List<string>();

		public List<Photo> ItemsSource
		{
			get => _itemsSource;
			set => SetProperty(ref _itemsSource, value);
		}

		public int SelectedItemsCount
		{
			get => _selectedItemsCount;
			set => SetProperty(ref _selectedItemsCount, value);
		}

		public ICommand PhotosSelectedCommand { get; }
		public ICommand PhotoSelectedCommand { get; }
		public ICommand SendPhotosCommand { get; }
		public ICommand SendFileCommand { get; }
		public override IMvxAsyncCommand CloseCommand { get; }


		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);
			var innerParam = parameter.Deserialize<ChooseMediaViewModelParameter>();

			// AllowMultipleSelection is inherited. Initialize copies it onto every fetched photo,
			// so it must be set here first.
			AllowMultipleSelection = innerParam.AllowMultipleSelection;
			AllowFilePicking = innerParam.AllowFilePicking;
			AllowDescription = innerParam.AllowDescription;
		}

		public override async Task Initialize()
		{
			// On an unknown platform no images are fetched and ItemsSource stays null.
			if (_platformService.Platform == DevicePlatform.Unknown)
			{
				return;
			}

			await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
			{
				// If no IImageFetchService is registered, the gallery stays empty (ItemsSource
				// null).
				if (!Mvx.IoCProvider
					.TryResolve(out IImageFetchService imageFetchService))
				{
					return;
				}

				ItemsSource = await imageFetchService.FetchImages();

				// Each photo carries the selection mode so its cell can reflect it.
				foreach (var photo in ItemsSource)
				{
					photo.AllowMultipleSelection = AllowMultipleSelection;
				}
			});
		}

		private async Task SendPhotos()
		{
			await PhotosTakenAsync(SelectedItems);
		}

		private void PhotoSelected(Photo photo)
		{
			// Single selection: the first tap adds the path and runs SendPhotosCommand, which
			// closes the screen with that one photo.
			if (!AllowMultipleSelection)
			{
				SelectedItems.Add(photo.PathToPhoto);
				SendPhotosCommand.Execute(null);
				return;
			}

			// Caps selection at 10. With 10 selected, tapping an unselected photo only shows the
			// toast, but tapping one of the 10 still deselects it and leaves 9.
			if (SelectedItems.Count >= 10 &&
			    !photo.IsSelected)
			{
				UserInteractionService.ShowToast(
					GetText("Common.ChoosePhotos.10PhotosToast"));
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

			// Mirrors the count into a notifying property, because the List itself raises no
			// change events.
			SelectedItemsCount = SelectedItems.Count;
		}

		/// <summary>
		/// Returns one URL as-is, without NormalizeFile or a description, unlike PhotosTakenAsync.
		/// </summary>
		protected override async Task PhotoTakenAsync(string url)
		{
			var mediaObj = new ChooseMediaViewModelResult
			{
				MediaType = MediaType.Image,
				Urls = new List<string>() { url }
			};

			await NavigationService.Close(this,
				new ViewModelResult(mediaObj));

			Closed = true;
		}

		protected override async Task PhotosTakenAsync(List<string> urls)
		{
			var mediaObj = new ChooseMediaViewModelResult
			{
				MediaType = MediaType.Image,
				Urls = urls.Select(NormalizeFile).ToList(),
				Description = PhotoDescription?.Trim(),
			};

			await NavigationService.Close(this,
				new ViewModelResult(mediaObj));

			Closed = true;
		}

		protected override async Task FileTakenAsync(FileResult file)
		{
			// The size is read from the original path before it is copied, then formatted with
			// SizeSuffix for display.
			var length = new FileInfo(file.FullPath).Length;
			FileName = file.FileName;
			FileSize = length.SizeSuffix(2);

			// The result will carry this temp copy's path, not the original FullPath.
			FilePath = _storageOperationService
				.GetFileFromStreamAndSaveToTempFolder(await file.OpenReadAsync(), file.FullPath);

			// With descriptions allowed, the view shows name and size and waits for
			// SendFileCommand.
			if (!AllowDescription)
			{
				await SendFile();
			}
		}

		/// <summary>
		/// Sends whatever FilePath holds; it is null if FileTakenAsync has not run.
		/// </summary>
		private async Task SendFile()
		{
			var mediaObj = new ChooseMediaViewModelResult
			{
				MediaType = MediaType.File,
				FilePath = FilePath,
				Description = FileDescription?.Trim()
			};

			await NavigationService.Close(this,
				new ViewModelResult(mediaObj));

			Closed = true;
		}

		private async Task Close()
		{
			// A null result tells the caller nothing was chosen.
			await NavigationService.Close(this, null);

			Closed = true;
		}
	}
}
