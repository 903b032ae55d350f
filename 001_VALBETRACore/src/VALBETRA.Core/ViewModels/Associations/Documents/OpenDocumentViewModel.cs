/*
 * Shows one document and lets the user share it. Prepare takes the Document from the navigation
 * parameter and sets exactly one of PrivateFileUrl, LocalPath or PublicFileUrl. ShareDocument
 * shares a local file directly, or otherwise downloads the document first through
 * IDownloadFileService.
 */
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.ViewModels.Abstract;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using Xamarin.Essentials;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Documents;
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.ViewModels.Associations.Documents
{
    public class OpenDocumentViewModel : BaseViewModel
    {
        private readonly IDownloadFileService _downloadFileService;

        public OpenDocumentViewModel(IDownloadFileService downloadFileService)
        {
            _downloadFileService = downloadFileService;
            ShareCommand = ServerCommandWrapperService.GetWithBusyCommand(ShareDocument);
        }

        #region Properties

        public Document Document { get; set; }

        public string PrivateFileUrl { get; set; }

        public string PublicFileUrl { get; set; }

        public string LocalPath { get; set; }

        /// <summary>
        /// Copied from the document in Prepare and passed as forceDownload when sharing.
        /// </summary>
        public bool ForceDownloadOnShare { get; set; }

        #endregion Properties

        #region Commands

        public ICommand ShareCommand { get; }

        #endregion Commands

        #region Methods

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            Document = parameter.Deserialize<Document>();
            Title = Document.Name;
            ForceDownloadOnShare = Document.ForceDownloadOnShare;

            // The source is chosen in this order: an explicit private URL, then a local path, then
            // a FileId starting with "http" as a public URL. Any other FileId is turned into a
            // private URL with GetFileUri.
            if (!string.IsNullOrEmpty(Document.PrivateFileUrl))
            {
                PrivateFileUrl = Document.PrivateFileUrl;
            }
            else if (!string.IsNullOrEmpty(Document.LocalPath))
            {
                LocalPath = Document.LocalPath;
            }
            else if (Document.FileId.StartsWith("http", StringComparison.Ordinal))
            {
                PublicFileUrl = Document.FileId.GetFileUri();
            }
            else
            {
                PrivateFileUrl = Document.FileId.GetFileUri();
            }
        }

        private async Task ShareDocument()
        {
            // A local file is shared as it is, with no download.
            if (!string.IsNullOrEmpty(LocalPath))
            {
                await Share.RequestAsync(new ShareFileRequest(GetText("Common.ShareDocumentTitle"), new ShareFile(LocalPath)));
                return;
            }
            // The download uses the raw Document values rather than the URLs set in Prepare. It
            // takes the private URL when one is set and FileId otherwise, and isPrivateFile tells
            // the service which of the two it got.
            var fileUrl = string.IsNullOrEmpty(Document.PrivateFileUrl)
                ? Document.FileId
                : Document.PrivateFileUrl;
            var isPrivateFile = !string.IsNullOrEmpty(Document.PrivateFileUrl);
            var path = await _downloadFileService.TryCheckFileAndDownload(
                fileUrl,
                Document.Name,
                isPrivateFile: isPrivateFile,
                forceDownload: ForceDownloadOnShare);

            // When no path comes back, the user sees an alert and nothing is shared.
            if (!path.OperationSucceeded)
            {
                await AsyncAlertFromResources("Common.ShareDocumentError");
                return;
            }
            await Share.RequestAsync(new ShareFileRequest(GetText("Common.ShareDocumentTitle"), new ShareFile(path.Result)));
        }

        #endregion Methods
    }
}
