/*
 * Receives content that other apps share through ACTION_SEND and turns it into a draft for the
 * share screen. The intent filter accepts plain text, images, PDF and a set of word-processing and
 * spreadsheet types. OnCreate calls HandleIntent, which routes by MIME type. Plain text goes
 * straight into MessageText. Any other type first needs the photos permission. The shared stream
 * is then copied into a temporary file through IStorageOperationService, and the resulting path is
 * put in PhotoUrl for images or FileUrl for other files. The search box feeds SearchQuery as on
 * the other messenger screens.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.DocumentFile.Provider;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.ViewModels;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Views.Abstract;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;


namespace VALBETRA.Droid.Views.Messenger
{
    [MvxActivityPresentationAttribute]
    [Android.App.ActivityAttribute(
        Theme = "@style/Valbetra.MainTheme",
        Label = "VALBETRA",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        Exported = true)]
    [IntentFilter
        (new[] { Intent.ActionSend },
        Categories = new[] { Intent.CategoryDefault },
        DataMimeTypes = new[] { "text/plain", "image/*", 
            "application/pdf", 
            "application/vnd.oasis.opendocument.text", 
            "application/msword",
            "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            "application/vnd.openxmlformats-officedocument.wordprocessingml.template",
            "application/vnd.ms-word.document.macroEnabled.12",
            "application/vnd.ms-word.template.macroEnabled.12",
            "application/vnd.ms-excel",
            "application/vnd.oasis.opendocument.spreadsheet",
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            "application/vnd.openxmlformats-officedocument.spreadsheetml.template",
            "application/vnd.ms-excel.sheet.macroEnabled.12",
            "application/vnd.ms-excel.template.macroEnabled.12",
            "application/vnd.ms-excel.addin.macroEnabled.12",
            "application/vnd.ms-excel.sheet.binary.macroEnabled.12"
            })]
    public class ShareMessageActivity : BaseInnerActivity<ShareMessageViewModel>,
        AndroidX.AppCompat.Widget.SearchView.IOnQueryTextListener
    {
        private IMenuItem _searchIcon;
        protected override int LayoutId => Resource.Layout.activity_share_message;
        protected override int MenuId => Resource.Menu.menu_search;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The intent is read after base.OnCreate, so ViewModel is expected to be available by
            // the time the handlers assign to it.
            HandleIntent();
        }

        // async void: OnCreate does not wait for it, so the activity is already running while the
        // permission prompt is open, and exceptions after an await are not returned to OnCreate.
        private async void HandleIntent()
        {
            // Equals on a null action returns false, so a normal launch without a share intent
            // skips all handling.
            if (Intent.ActionSend.Equals(Intent?.Action)
                && !string.IsNullOrEmpty(Intent?.Type))
            {
                // Only an exact "text/plain" takes the text path; any other type, even one outside
                // the filter's list, goes through the permission request.
                if (Intent.Type.Equals("text/plain")) 
                {
                    HandleText();
                } else
                {
                    // Any status other than Granted, such as Denied or Unknown, leads to the
                    // dialog below.
                    var wrtieExternalStoragePermissionStatus = await Mvx.IoCProvider.Resolve<ICustomPermissionsService>().PhotosPermission.RequestAsync();

                    if (wrtieExternalStoragePermissionStatus != Xamarin.Essentials.PermissionStatus.Granted)
                    {
                        // The confirm dialog has an empty title. Whatever the answer, the shared
                        // content is not processed on this path, so after granting access in
                        // settings the user has to share again.
                        var dialogResult = await Mvx.IoCProvider.Resolve<IUserInteractionService>().ConfirmAsync(
                            Translator.GetText("FilePermissionDeniedString"),
                            "",
                            Translator.GetText("YesString"),
                            Translator.GetText("NoString"),
                            true
                        );

                        if (dialogResult)
                            Mvx.IoCProvider.Resolve<IPermissionsService>().OpenSettings();
                    }
                    else
                    {
                        // Every image subtype (for example image/png or image/jpeg) goes to
                        // HandleImage, and every other type goes to HandleFile.
                        if (Intent.Type.StartsWith("image/"))
                        {
                            HandleImage();
                        } else {
                            HandleFile();
                        }
                    }
                }
            }
        }

        private void HandleText()
        {
            string sharedText = Intent?.GetStringExtra(Intent.ExtraText);
            // A missing or empty extra leaves MessageText at its current value.
            if (string.IsNullOrEmpty(sharedText))
                return;

            ViewModel.MessageText = sharedText;
        }

        private void HandleImage()
        {
            var uri = Intent?.GetParcelableExtra(Intent.ExtraStream) as Android.Net.Uri;

            // A null URI and a URI with an empty path both end the handling before anything is
            // opened.
            if (string.IsNullOrEmpty(uri?.Path))
                return;

            // The opened stream is handed to the storage service below; this method does not
            // dispose it.
            var stream = ContentResolver?.OpenInputStream(uri);
            if (stream == null) return;

            string fileName = GetFileNameFromContentUri(uri);

            // The file name is looked up after the stream is opened. A null or empty name still
            // stops the copy, because the temp file needs a name.
            if (string.IsNullOrEmpty(fileName)) return;

            var localStorageService = Mvx.IoCProvider.Resolve<IStorageOperationService>();

            var path = localStorageService.GetFileFromStreamAndSaveToTempFolder(stream, fileName);

            ViewModel.PhotoUrl = path;
        }

        private void HandleFile()
        {
            var uri = Intent?.GetParcelableExtra(Intent.ExtraStream) as Android.Net.Uri;

            // Unlike HandleImage, only a null URI is rejected here; the path is not checked.
            if (uri == null)
                return;

            var stream = ContentResolver?.OpenInputStream(uri);

            if (stream == null)
                return;

            string fileName = GetFileNameFromContentUri(uri);

            if (string.IsNullOrEmpty(fileName))
                return;

            var localStorageService = Mvx.IoCProvider.Resolve<IStorageOperationService>();

            var path = localStorageService.GetFileFromStreamAndSaveToTempFolder(stream, fileName);

            // Only FileUrl is set here; PhotoUrl stays untouched for non-image types.
            ViewModel.FileUrl = path;
        }

        // DocumentFile asks the content provider for the display name. Any exception is logged as
        // a warning and returns null, which both callers treat as a reason to stop.
        private string GetFileNameFromContentUri(Android.Net.Uri selectedUri)
        {
            try
            {
                var documentFile = DocumentFile.FromSingleUri(this, selectedUri);
                return documentFile?.Name;
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger<ShareMessageActivity>>().LogWarning(ex, nameof(GetFileNameFromContentUri));
                return null;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The base result is kept and returned here, while the other messenger screens return
            // true regardless.
            var result = base.OnCreateOptionsMenu(menu);

            _searchIcon = menu.FindItem(Resource.Id.app_bar_search);
            var searchView = _searchIcon.ActionView as AndroidX.AppCompat.Widget.SearchView;
            searchView?.SetOnQueryTextListener(this);

            var plateId = searchView?.FindViewById(Resource.Id.search_plate);

            plateId?.Background?.SetColorFilter(Color.Transparent, PorterDuff.Mode.Multiply);

            var addItem = menu.FindItem(Resource.Id.action_add);
            // menu_search also contains action_add, which has no use on the share screen, so it is
            // hidden. The null-conditional allows for a menu without it.
            addItem?.SetVisible(false);

            return result;
        }

        public bool OnQueryTextChange(string newText)
        {
            ViewModel.SearchQuery = newText;
            return true;
        }

        public bool OnQueryTextSubmit(string query)
        {
            ViewModel.SearchQuery = query;
            return true;
        }
    }
}
