/*
 * Hosts the meeting voting result screen as a portrait-only activity presented through MvvmCross,
 * with its content taken from LayoutId. After the base OnCreate has run, it hides the shared
 * Toolbar and gives the root ViewLayout a light background colour resource. All remaining
 * behaviour, including bindings, comes from the base inner activity and the layout.
 */
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Meeting;

[MvxActivityPresentation]
[Activity(Label = nameof(MeetingVotingResultActivity), 
          Theme = "@style/Valbetra.TransparentStatusActionBar",
          ScreenOrientation = ScreenOrientation.Portrait)]
public class MeetingVotingResultActivity : BaseInnerActivity<MeetingVotingResultViewModel>
{
    protected override int LayoutId => Resource.Layout.activity_meeting_voting_result;

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        
        Toolbar.Visibility = ViewStates.Gone;
        
        ViewLayout.SetBackgroundResource(Resource.Color.LightMishkiColor);
    }
}
