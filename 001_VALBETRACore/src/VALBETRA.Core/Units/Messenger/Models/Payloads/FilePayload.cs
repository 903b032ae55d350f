/*
 * Bindable file attachment inside a chat message. It deserializes the raw JSON into a
 * FilePayloadDTO and keeps FileLoadingStatus and a FileSize label up to date as the message moves
 * through upload and download. UpdateStatus turns message status changes into loading states, and
 * CheckFile asks the download service whether a local copy already exists. ClickAction starts a
 * download, cancels the running one or opens the local file, depending on the current state.
 * DownloadFile reports progress into DownloadProgress, and each state change ends in UpdateSize,
 * which rebuilds the label. Only FileLoadingStatus and FileSize raise change notifications.
 */
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Models.Messages;
using VALBETRA.Core.Units.Network.Models;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Models.Payloads
{
    public class FilePayload : MvxNotifyPropertyChanged, IPayload, IStatusPayload, IFileProgressPayload
    {
        private readonly IDownloadFileService _downloadFileService;

        /// <summary>
        /// Replaced on each download. ClickAction cancels it while Downloading, and DownloadFile
        /// later reads IsCancellationRequested to tell a user cancel from a real failure.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private FileLoadingStatus _fileLoading;

        private string _fileSize;

        /// <summary>
        /// Takes the download service from the MvvmCross container. File stays null here, so
        /// ClickAction does nothing until File is set.
        /// </summary>
        public FilePayload()
        {
            _downloadFileService = Mvx.IoCProvider.Resolve<IDownloadFileService>();
        }

        /// <summary>
        /// RawPayload and the service are assigned before deserializing, so they survive bad JSON.
        /// A parse failure is logged and leaves File null instead of throwing.
        /// </summary>
        public FilePayload(string payload, IDownloadFileService downloadFileService)
        {
            try
            {
                RawPayload = payload;
                _downloadFileService= downloadFileService;
                File = JsonConvert.DeserializeObject<FilePayloadDTO>(payload);
            }
            catch (Exception ex)
            {
                var _logger = Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<FilePayload>>();
                _logger.LogError(ex, "Constructor");
            }
        }

        public string Name => nameof(FilePayload);

        public string RawPayload { get; set; }

        public MessageStatus Status { get; set; }

        public string FilePath { get; set; }

        public FilePayloadDTO File { get; set; }

        public FileLoadingStatus FileLoadingStatus
        {
            get => _fileLoading;
            set => SetProperty(ref _fileLoading, value);
        }

        public string FileSize
        {
            get => _fileSize;
            set => SetProperty(ref _fileSize, value);
        }

        /// <summary>
        /// The latest download report. UpdateSize reads it only while the state is Downloading.
        /// </summary>
        private ProgressDownloadBytes DownloadProgress { get; set; }


        public string GetTextString() => File?.Description;

        /// <summary>
        /// Skips a payload that is empty or equal to RawPayload. The early returns order the work:
        /// a FAILED message stops before the size label is refreshed, and a FORMED message that is
        /// still uploading stops before the local file lookup.
        /// </summary>
        public void Update(string payload)
        {
            if (RawPayload == payload || string.IsNullOrEmpty(payload))
                return;

            try
            {
                File = JsonConvert.DeserializeObject<FilePayloadDTO>(payload);

                if (Status == MessageStatus.FAILED)
                    return;

                UpdateSize();

                if (Status == MessageStatus.FORMED)
                    return;

                CheckFile();
            }
            catch (Exception ex)
            {

                var _logger = Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<FilePayload>>();
                _logger.LogError(ex, nameof(Update));
            }
        }

        /// <summary>
        /// For a file that was stored locally by other code: marks it Loaded at that path without
        /// contacting the download service.
        /// </summary>
        public void FileLoaded(string filePath)
        {
            FileLoadingStatus = FileLoadingStatus.Loaded;
            FilePath = filePath;
            UpdateSize();
        }

        /// <summary>
        /// A click while Downloading cancels the download. NotLoaded or DownloadingFailed starts a
        /// new download, which runs without being awaited. Any other state hands FilePath and the
        /// file name to IOpenFileService.
        /// </summary>
        public async Task ClickAction()
        {
            if (File == null)
                return;

            if (FileLoadingStatus == FileLoadingStatus.Downloading)
                _cancellationTokenSource?.Cancel();
            else if(FileLoadingStatus == FileLoadingStatus.DownloadingFailed || FileLoadingStatus == FileLoadingStatus.NotLoaded)
                 DownloadFile();
            else
                Mvx.IoCProvider.Resolve<IOpenFileService>().OpenFile(FilePath, File.Name);
        }

        /// <summary>
        /// Runs as async void, so its exceptions are logged here and never reach the caller. A
        /// failed lookup leaves the state NotLoaded.
        /// </summary>
        private async void CheckFile()
        {
            try
            {
                var result = await _downloadFileService.TryCheckFile(File.Link, File.Name);

                if (!result.OperationSucceeded)
                {
                    FileLoadingStatus = FileLoadingStatus.NotLoaded;
                    return;
                }

                FilePath = result.Result;
                FileLoadingStatus = FileLoadingStatus.Loaded;

            }
            catch (Exception ex)
            {

                var _logger = Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<FilePayload>>();
                _logger.LogError(ex, nameof(CheckFile));
            }
        }

        private async void DownloadFile()
        {
            // The handler is attached before the try, so every progress report from the service
            // updates the label.
            var progress = new Progress<ProgressDownloadBytes>();
            progress.ProgressChanged += DownloadProgressChanged;
            try
            {
                // Guards against starting a second download of a file that is already on disk.
                if (FileLoadingStatus == FileLoadingStatus.Loaded)
                    return;
                FileLoadingStatus = FileLoadingStatus.Downloading;
                // Refreshes the label as soon as the state becomes Downloading. With no report yet
                // it shows "0 B / " plus the total size.
                UpdateSize();
                _cancellationTokenSource = new CancellationTokenSource();
                var result = await _downloadFileService.TryCheckFileAndDownload(File.Link, File.Name, _cancellationTokenSource.Token, progress);
                if (!result.OperationSucceeded)
                {
                    // A cancel from ClickAction returns the file to NotLoaded so it can be tapped
                    // again; any other failure becomes DownloadingFailed.
                    if (_cancellationTokenSource.IsCancellationRequested)
                        FileLoadingStatus = FileLoadingStatus.NotLoaded;
                    else
                        FileLoadingStatus = FileLoadingStatus.DownloadingFailed;

                    UpdateSize();
                    return;
                }

                // Published before the local fields change, so subscribers learn the link-to-path
                // pairing even though this payload is still in the Downloading state.
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new FileLoadedMessage(this, File.Link, result.Result));

                FilePath = result.Result;
                FileLoadingStatus = FileLoadingStatus.Loaded;
                UpdateSize();
            }
            catch (Exception ex)
            {

                var _logger = Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger<FilePayload>>();
                _logger.LogError(ex, nameof(DownloadFile));
                // An exception thrown because of cancellation is also treated as a user cancel
                // rather than a failure.
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    FileLoadingStatus = FileLoadingStatus.NotLoaded;
                }
                else
                {
                    FileLoadingStatus = FileLoadingStatus.DownloadingFailed;
                }
            }
            // Detaches the handler after a successful download or a caught exception.
            progress.ProgressChanged -= DownloadProgressChanged;
        }

        private void DownloadProgressChanged(object sender, ProgressDownloadBytes downloadProgress)
        {
            DownloadProgress = downloadProgress;
            UpdateSize();
        }

        /// <summary>
        /// Maps message status to file state. FORMED means uploading, FAILED means the upload
        /// failed and drops the stored progress, and SENT, DELIVERED or VIEWED look for a local
        /// copy. Other statuses change only Status. UpdateSize runs in every case.
        /// </summary>
        public void UpdateStatus(MessageStatus status)
        {
            Status = status;

            switch (status)
            {
                case MessageStatus.FORMED:
                    FileLoadingStatus = FileLoadingStatus.Uploading;
                    break;
                case MessageStatus.FAILED:
                    FileLoadingStatus = FileLoadingStatus.UploadingFailed;
                    File.Progress = null;
                    break;
                case MessageStatus.SENT:
                case MessageStatus.DELIVERED:
                case MessageStatus.VIEWED:
                    CheckFile();
                    break;
                default:
                    break;
            }
            UpdateSize();
        }


        /// <summary>
        /// Loaded shows upload progress as TotalBytesSent / TotalLength when File.Progress exists.
        /// Downloading shows BytesReceived / TotalBytes from the latest report. Both fall back to
        /// "0 B / " plus File.Size. Every other state shows only File.Size. Every count is
        /// formatted with SizeSuffix(2).
        /// </summary>
        public void UpdateSize()
        {
            if (FileLoadingStatus == FileLoadingStatus.Loaded)
            {
                if (File?.Progress != null)
                    FileSize = $"{File?.Progress.TotalBytesSent.SizeSuffix(2)} / {File?.Progress.TotalLength.SizeSuffix(2)}";
                else
                    FileSize = $"0 B / {File?.Size.SizeSuffix(2)}";
            }
            else if (FileLoadingStatus == FileLoadingStatus.Downloading)
            {
                if(DownloadProgress != null)
                    FileSize = $"{DownloadProgress.BytesReceived.SizeSuffix(2)} / {DownloadProgress.TotalBytes.SizeSuffix(2)}";
                else
                    FileSize = $"0 B / {File?.Size.SizeSuffix(2)}";
            }
            else
                FileSize = File?.Size.SizeSuffix(2);
        }

        /// <summary>
        /// Does nothing when the JSON failed to parse and File is null. Otherwise the label is
        /// rebuilt right away.
        /// </summary>
        public void UpdateProgress(FileUploadProgress progress)
        {
            if (File == null)
                return;

            File.Progress = progress;
            UpdateSize();
        }
    }
}
