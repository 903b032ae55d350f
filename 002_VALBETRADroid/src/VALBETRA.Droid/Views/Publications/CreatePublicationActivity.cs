using Android.App;
using Android.Content.PM;
using Android.OS;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.ViewModels.Publications.CreatePublication;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications
{
    /// <summary>
    /// A new or edited publication: its title, text, group, photos and files; a poll's or voting's variants and end date,
    /// and a voting's type.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class CreatePublicationActivity : BaseInnerActivity<CreatePublicationViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_create_publication;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FindViewById<MvxRecyclerView>(Resource.Id.voting_types).ItemClick =
                new MvxCommand<VotingType>(votingType => ViewModel.SelectedVotingType = votingType);
        }
    }
}
