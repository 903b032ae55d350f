/*
 * Lists the user's active conversations, filterable by search, and forwards a text, photo or file
 * to the chosen one before closing. Initialize starts InitData without awaiting it. InitData loads
 * conversations from the cache, keeps the Clone result as the search source and fills a
 * ConversationCollection. Selecting a conversation sends MessageText if set, otherwise PhotoUrl,
 * otherwise FileUrl, whose file type decides between photo and file upload. Uploads share one
 * CancellationTokenSource that CancelUploadingCommand cancels, and progress is shown as a
 * percentage string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Messenger.Collections;
using VALBETRA.Core.Units.Messenger.Comparers;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Settings;
using VALBETRA.Core.ViewModels.Abstract;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.Messenger
{
	public class ShareMessageViewModel : BaseListViewModel
	{
		private readonly ICommonEmptyInfoService _commonEmptyInfoService;
		private readonly IConversationCacheService _conversationCacheService;
		private readonly IAuthorizationService _authorizationService;
		private readonly IShareMessageService _shareMessageService;

		/// <summary>
		/// Recreated for every selection. SendPhoto and SendFile read its token, so they rely on
		/// SelectionChanged having set it.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;
		private string _searchQuery;
		private bool _isSent;
		private string _progressString;
		private bool _isUploading;

		public override string Title => GetText("Messenger.ShareMessage.Title");

		/// <summary>
		/// Unfiltered source that Search filters against; ManagedItemsSource holds the filtered
		/// view.
		/// </summary>
		private List<Conversation> AllConversations { get; set; } = new List<Conversation>();

		public ShareMessageViewModel(ICommonEmptyInfoService commonEmptyInfoService,
			IConversationCacheService conversationCacheService,
			IAuthorizationService authorizationService,
			IShareMessageService shareMessageService)
		{
			_commonEmptyInfoService = commonEmptyInfoService;
			_conversationCacheService = conversationCacheService;
			_authorizationService = authorizationService;
			_shareMessageService = shareMessageService;

			EmptyData = new EmptyData(InternetEmptyViewType.Messenger,
				_commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.Messenger));

			CancelUploadingCommand = ServerCommandWrapperService.GetParallelCommand(CancelUploading);
		}

		public ConversationCollection ManagedItemsSource
		{
			// Null when ItemsSource is unset or of another collection type.
			get => ItemsSource as ConversationCollection;
			set => ItemsSource = value;
		}

		public string SearchQuery
		{
			get => _searchQuery;
			set
			{
				// Search runs on every assignment, even when the value is unchanged.
				SetProperty(ref _searchQuery, value);
				Search(value);
			}
		}

		public bool IsSent
		{
			get => _isSent;
			set
			{
				// Raises the change notification even when the value is the same.
				_isSent = value;

				RaisePropertyChanged(nameof(IsSent));
			}
		}

		public string MessageText { get; set; }
		public string FileUrl { get; set; }
		public string PhotoUrl { get; set; }

		public string ProgressString
		{
			get => _progressString;
			set => SetProperty(ref _progressString, value);
		}

		public bool IsUploading
		{
			get => _isUploading;
			set => SetProperty(ref _isUploading, value);
		}

		public ICommand CancelUploadingCommand { get; }

		public override Task Initialize()
		{
			// InitData is async void and not awaited, so Initialize completes at once and the list
			// fills in later.
			InitData();
			return Task.FromResult(true);
		}

		private async void InitData()
		{
			await Task.Run(async () =>
			{
				if (!_authorizationService.IsAutorized)
				{
					EmptyData.State = EmptyViewState.NotAuthorized;
					return;
				}

				await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
				{
					var allConversations = await _conversationCacheService.GetActiveConversations();
					// A null or empty result clears any shown list and switches to the empty-list
					// view.
					if (allConversations == null || allConversations.Count == 0)
					{
						ManagedItemsSource?.Clear();
						EmptyData.State = EmptyViewState.EmptyList;
						return;
					}

					// Stores the Clone result for Search; the collection gets the fetched list
					// itself.
					AllConversations = allConversations.Clone();

					EmptyData.State = EmptyViewState.None;
					ManagedItemsSource = new ConversationCollection(allConversations,
						ConversationComparer.Instance);
				});
			});
		}

		protected override async Task SelectionChanged(object item)
		{
			// Taps on anything other than a ConversationPOCO are ignored.
			if (!(item is ConversationPOCO conversation))
			{
				return;
			}

			await ServerCommandWrapperService.InternetServerCommandWrapper(async () =>
			{
				try
				{
					_cancellationTokenSource = new CancellationTokenSource();

					// Text takes priority over photo and file, and only one kind is ever sent per
					// selection.
					if (!string.IsNullOrEmpty(MessageText))
					{
						IsUploading = true;
						if (!await _shareMessageService.SendTextMessageAsync(MessageText, conversation.Id, _cancellationTokenSource.Token))
						{
							// A cancelled send shows no alert; the finally block still clears
							// IsUploading.
							if (_cancellationTokenSource.IsCancellationRequested)
							{
								return;
							}
							IsUploading = false;
							await AsyncAlertFromResources("Messenger.CouldntShareMessage");
						}

						// Leaving the lambda on success or failure still reaches IsSent and the
						// close below.
						return;
					}

					if (!string.IsNullOrEmpty(PhotoUrl))
					{
						await SendPhoto(conversation.Id, PhotoUrl);
						return;
					}

					if (!string.IsNullOrEmpty(FileUrl))
					{
						var typeResult = FileUrl.GetFileType();

						if (!typeResult.OperationSucceeded)
						{
							await AsyncAlertFromResources("Common.FileTypeNotSupported");
							return;
						}

						// GIF and IMG types upload as photos; every other supported type uploads
						// as a file.
						if (typeResult.Result == DocumentType.GIF || typeResult.Result == DocumentType.IMG)
						{
							await SendPhoto(conversation.Id, FileUrl);
						}
						else
						{
							await SendFile(conversation.Id, FileUrl);
						}
					}
				}
				finally
				{
					// Clears the upload indicator on every exit path, including exceptions.
					IsUploading = false;
				}
			});

			// Runs once the wrapper returns, whatever the send outcome.
			IsSent = true;
			await NavigationService.Close(this);
		}

		private async Task SendPhoto(string conversationId, string photoUrl)
		{
			// Shows 0% before the first progress callback arrives.
			ProgressString = string.Format(GetText("Common.UploadingWithPercentage"), 0);
			IsUploading = true;
			
			if (!await _shareMessageService.SendPhotoAsync(photoUrl,
				conversationId,
				_cancellationTokenSource.Token,
				ProgressChanged))
			{
				if (_cancellationTokenSource.IsCancellationRequested)
				{
					return;
				}
				IsUploading = false;
				await AsyncAlertFromResources("Messenger.CouldntShareMessage");
			}
		}

		private async Task SendFile(string conversationId, string fileUrl)
		{
			var length = new FileInfo(FileUrl).Length;
			// Files over AppSettings.MaxFileSize are rejected with an alert before any upload
			// starts.
			if (length > AppSettings.MaxFileSize)
			{
				await AsyncAlertFromResources("Common.MaxFileSizeError");
				return;
			}

			ProgressString = string.Format(GetText("Common.UploadingWithPercentage"), 0);
			IsUploading = true;

			var payload = new FilePayloadDTO(fileUrl, length);

			if (!await _shareMessageService.SendFileAsync(payload,
				conversationId,
				_cancellationTokenSource.Token,
				ProgressChanged))
			{
				if (_cancellationTokenSource.IsCancellationRequested)
				{
					return;
				}
				IsUploading = false;
				await AsyncAlertFromResources("Messenger.CouldntShareMessage");
			}
		}

		private void ProgressChanged(FileUploadProgress progress)
		{
			// Percentage is scaled by 100 and rounded to a whole number: 0.456 displays as 46.
			ProgressString = string.Format(GetText("Common.UploadingWithPercentage"),
				Math.Round(progress.Percentage * 100, 0));
		}

		private void CancelUploading()
		{
			// Null-conditional, so cancelling before any upload does nothing but hide the
			// indicator.
			_cancellationTokenSource?.Cancel();
			IsUploading = false;
		}

		private void Search(string value)
		{
			if (!_authorizationService.IsAutorized)
			{
				EmptyData.State = EmptyViewState.NotAuthorized;
				return;
			}
			
			// Before conversations have loaded there is nothing to filter.
			if (ManagedItemsSource is null ||
			    !AllConversations.Any())
			{
				return;
			}

			// A true result from HandleRange clears the empty state; false shows the empty-search
			// view.
			if (ManagedItemsSource.HandleRange(AllConversations, value))
			{
				EmptyData.State = EmptyViewState.None;
				return;
			}

			EmptyData.State = EmptyViewState.EmptySearch;
		}

		protected override Task Close()
		{
			// Marks the screen as sent before the base close runs.
			IsSent = true;
			return base.Close();
		}
	}
}
