/*
 * Displays one meeting whose id arrives in the launching intent as the "meetingId" string extra.
 * Every intent makes the view model reload for that id, both the first one in OnCreate and later
 * ones delivered through OnNewIntent. A binding pushes the view model's Meeting.Type into the
 * MeetingType property, and the property's setter stores the value.
 */
using System;
using System.Linq.Expressions;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using VALBETRA.Core.Units.Associations.Enums.Meeting;

namespace VALBETRA.Droid.Views.Associations.Meeting;

[MvxActivityPresentation]
[Activity(Label = nameof(OpenMeetingActivity), 
    Theme = "@style/Valbetra.TransparentStatusActionBar",
    ScreenOrientation = ScreenOrientation.Portrait)]
public class OpenMeetingActivity : BaseInnerActivity<OpenMeetingViewModel>
{
    private MeetingType _meetingType;
    
    protected override int LayoutId => Resource.Layout.activity_meeting_open;

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        
        Toolbar.Visibility = ViewStates.Gone;
        
        // Bindings are applied before the intent is handled, so a Meeting.Type set during the
        // reload can reach the MeetingType property.
        BindView();

        HandleIntent(Intent);
    }
    
    private void BindView()
    {
        var set = this.CreateBindingSet<OpenMeetingActivity, OpenMeetingViewModel>();
        set.Bind(this).For(v => v.MeetingType).To(vm => vm.Meeting.Type);
        set.Apply();
    }

    public MeetingType MeetingType 
    { 
        get => _meetingType; 
        set
        {
            _meetingType = value;
            switch (value)
            {
            }
        } 
    }
    
    protected override void OnNewIntent(Intent intent)
    {
        base.OnNewIntent(intent);
        // Replacing Intent keeps the activity's Intent property pointing at the newest launch
        // rather than the one that created the activity.
        Intent = intent;
        HandleIntent(intent);
    }

    private void HandleIntent(Intent intent)
    {
        // GetStringExtra returns null when the extra is absent, and that null is passed to
        // ReloadView unchanged.
        var meetingId = intent.GetStringExtra("meetingId");
        ViewModel.ReloadView(meetingId);
    }
}
