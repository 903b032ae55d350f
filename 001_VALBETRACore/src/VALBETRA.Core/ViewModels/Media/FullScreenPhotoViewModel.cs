/*
 * Shows one image full screen, with a toggleable details overlay and a share action. The image URL
 * is the whole navigation parameter. The view reports load state through ImageLoadedCommand.
 * ShareImage proceeds only once the image is loaded: it asks IImageHelperService for the cached
 * file of the URL and passes it to the system share sheet, showing an alert when the cache returns
 * null.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Exceptions;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using Newtonsoft.Json;
using MvvmCross.Commands;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using MvvmCross;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Common.Models.Messages;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.Media
{
	public class FullScreenPhotoViewModel : BaseViewModel
	{
		private readonly IImageHelperService _imageHelperService;
		private bool _isLoaded;
		/// <summary>
		/// Details start visible; ShowDetailsChanged flips this on each call.
		/// </summary>
		private bool _showDetailsInfo = true;

		public FullScreenPhotoViewModel(
			IImageHelperService imageHelperService,
			IStorageOperationService storageOperationService)
		{
			_imageHelperService = imageHelperService;
			ShowDetailsInfoCommand = ServerCommandWrapperService.GetParallelCommand(ShowDetailsChanged);
			ShareImageCommand = ServerCommandWrapperService.GetParallelCommand(ShareImage);
			// A plain MvxCommand that sets IsLoaded synchronously from the view's callback.
			ImageLoadedCommand = new MvxCommand<bool>(isLoaded => { IsLoaded = isLoaded; });
		}

		public string ImageUrl { get; private set; }

		public bool IsLoaded
		{
			get => _isLoaded;
			set => SetProperty(ref _isLoaded, value);
		}

		public bool ShowDetailsInfo
		{
			get => _showDetailsInfo;
			set => SetProperty(ref _showDetailsInfo, value);
		}

		public ICommand ImageLoadedCommand { get; }
		public ICommand ShareImageCommand { get; set; }
		public ICommand ShowDetailsInfoCommand { get; }

		public override void Prepare(ViewModelParameter parameter)
		{
			base.Prepare(parameter);
			// The parameter deserializes straight to the URL string.
			ImageUrl = parameter.Deserialize<string>();
		}

		private void ShowDetailsChanged()
		{
			ShowDetailsInfo = !ShowDetailsInfo;
		}

		private async Task ShareImage()
		{
			// Before the image has loaded the tap is ignored silently.
			if (!IsLoaded)
			{
				return;
			}

			var filePath = await _imageHelperService.GetImageDataFromCache(ImageUrl);
			// Null means the image is not in the cache, so there is nothing to share.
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
