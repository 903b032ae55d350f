/*
 * Apartment detail screen of meeting progress that shows two file views, one for the invitation
 * and one for the voting list. OnCreate restyles the toolbar area, then looks up both file views,
 * then binds their buttons and list to the view model. Each file view's delete, open and upload
 * controls map to their own commands. The voting list view also binds its agenda list and item
 * taps. The lookup has to come before binding, since every binding dereferences a file view.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using VALBETRA.Core.Extensions;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Core.ViewModels.Associations.Meeting.Progress;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;

namespace VALBETRA.Droid.Views.Associations.Meeting.Progress
{
    [MvxActivityPresentation]
    [Activity(Label = "MeetingProgressApartmentActivity", Theme = "@style/Valbetra.TransparentStatusActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MeetingProgressApartmentActivity : BaseToolbarActivity<MeetingProgressApartmentViewModel>
    {
        private MeetingProgressFileView _invitationFileView;
        private MeetingProgressFileView _votingListFileView;

        protected override int LayoutId => Resource.Layout.meeting_progress_apartment_screen;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbar();
            
            InflateView();
            
            BindViews();
        }

        /// <summary>
        /// Hides the base Toolbar and recolours the title and back button found by id, on a light
        /// grey background instead of the default toolbar styling.
        /// </summary>
        private void SetToolbar()
        {
            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundColor(Resource.Color.md_grey_200.GetColorFromResources());

            var toolbarTitle = FindViewById<TextView>(Resource.Id.base_toolbar_title);
            toolbarTitle.SetTextColor(Resource.Color.md_grey_90.GetColorFromResources());
            
            var btnBack = FindViewById<ImageView>(Resource.Id.btnToolbarBack);
            btnBack.SetColorFilter(Resource.Color.md_blue_600);
            
            // Status bar icons are drawn dark when dark mode is off (AppearanceLightStatusBars
            // true) and light when it is on, so they stay readable against the background.
            var windowInsetsController = new WindowInsetsControllerCompat(Window, Window?.DecorView);
            windowInsetsController.AppearanceLightStatusBars = !DarkModeExtensions.IsDarkMode();
            
        }

        private void InflateView()
        {
            _invitationFileView = FindViewById<MeetingProgressFileView>(Resource.Id.meeting_progress_screen_invitation_file_view);
            _votingListFileView = FindViewById<MeetingProgressFileView>(Resource.Id.meeting_progress_screen_voting_list_file_view);
        }

        private void BindViews()
        {
            var bindingSet = CreateBindingSet();

            // Click events are bound by name as strings, so each button's Click event is what
            // invokes its command.
            bindingSet.Bind(_invitationFileView.DeleteFileButton)
                .For("Click")
                .To(vm => vm.DeleteInvitationFileCommand);
            
            bindingSet.Bind(_invitationFileView.File)
                .For("Click")
                .To(vm => vm.OpenInvitationFileCommand);
            
            bindingSet.Bind(_invitationFileView.UploadButton)
                .For("Click")
                .To(vm => vm.UploadInvitationCommand);
            
            // Tapping an agenda row runs OpenQuestionCommand with that row's item, while
            // ItemsSource below fills the list from Agendas.
            bindingSet.Bind(_votingListFileView.VotingListRecyclerView)
                .For(v => v.ItemClick)
                .To(vm => vm.OpenQuestionCommand);
            
            bindingSet.Bind(_votingListFileView.VotingListRecyclerView)
                .For(v => v.ItemsSource)
                .To(vm => vm.Agendas);
            
            bindingSet.Bind(_votingListFileView.DeleteFileButton)
                .For("Click")
                .To(vm => vm.DeleteVotingListFileCommand);
            
            bindingSet.Bind(_votingListFileView.File)
                .For("Click")
                .To(vm => vm.OpenVotingListFileCommand);
            
            bindingSet.Bind(_votingListFileView.UploadButton)
                .For("Click")
                .To(vm => vm.UploadVotingListCommand);
            
            bindingSet.Apply();

        }
    }
}
