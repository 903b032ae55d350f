/*
 * Shows a PDF for SignDocumentViewModel in a viewer created in code and placed inside a container
 * from the layout. The view model's FilePath is bound to a setter that opens the file and loads it
 * into the viewer on the UI thread. Rotation is handled in place rather than by recreating the
 * activity, and the toolbar height is adjusted for portrait or landscape.
 */
using System;
using System.IO;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Content.PM;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Content.Res;
using AndroidX.AppCompat.Widget;
using Android.Graphics;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Helpers;
using Extend;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using Xamarin.Android.PluxPdf.PluxPdfViewer;

namespace VALBETRA.Droid.Views.Associations.Meeting
{
    [MvxActivityPresentation]
    [global::Android.App.Activity(Label="SignDocumentActivity", Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Sensor,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class SignDocumentActivity : BaseInnerActivity<SignDocumentViewModel>
    {
        private FrameLayout _pdfContainer;
        private PluxPdfViewer _pdfViewer;
        private string _filePath;
        
        protected override int LayoutId => Resource.Layout.meeting_signDocument_activity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _pdfContainer = FindViewById<FrameLayout>(Resource.Id.sign_document_pdf_container);
           
            // The viewer is built in code with an English locale and fills the container through
            // MatchParent in both directions.
            _pdfViewer = new PluxPdfViewer(this, Locale.English);
            _pdfContainer.AddView(_pdfViewer,  new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            
            var bindingSet = this.CreateBindingSet<SignDocumentActivity, SignDocumentViewModel>();
            bindingSet.Bind(this).For(v => v.FilePath).To((SignDocumentViewModel vm) => vm.FilePath);
            bindingSet.Apply();
        }

        public string FilePath
        {
            get => _filePath;
            set
            {
                // A null or empty path is ignored, so an unset path in the view model leaves
                // whatever PDF is already shown.
                if(value.IsNullOrEmpty())
                    return;
                
                // Posting defers the load to the viewer's message queue, so it runs on the UI
                // thread after the current work, not inside the binding call.
                _pdfViewer.Post(() =>
                {
                    try
                    {
                        // The file is opened read-only with FileShare.Read, and the using block
                        // closes the stream once LoadPdf returns.
                        using (var fileStream = File.Open(value, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            _pdfViewer.LoadPdf(fileStream);
                        }
                    }
                    catch (Exception e)
                    {
                        // The error is written to the console and then rethrown inside the posted
                        // action, so it is raised on the UI thread, not at the setter.
                        Console.WriteLine(e);
                        throw;
                    }
                });
            }
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            var rotation = WindowManager?.DefaultDisplay?.Rotation;
            var layoutParams = Toolbar.LayoutParameters;

            // Rotations 0 and 180 count as portrait and get a 56 dp toolbar, while 90 and 270
            // count as landscape and get 40 dp. A null rotation leaves the height as it was.
            switch (rotation)
            {
                case Android.Views.SurfaceOrientation.Rotation0:
                case Android.Views.SurfaceOrientation.Rotation180:
                    layoutParams.Height = PixelsConverter.DpToPx(56);
                    break;
                case Android.Views.SurfaceOrientation.Rotation90:
                case Android.Views.SurfaceOrientation.Rotation270:
                    layoutParams.Height = PixelsConverter.DpToPx(40);
                    break;
            }

            // Assigning the layout parameters back makes the toolbar take the new height.
            Toolbar.LayoutParameters = layoutParams;
        }
    }
}
