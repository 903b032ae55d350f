using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Publications;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications
{
    /// <summary>
    /// The members who voted for a variant of a voting.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class VotedMembersActivity : BaseInnerActivity<VotedMembersViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_voted_members;
    }
}
