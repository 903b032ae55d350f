/*
 * Shows the meetings screen. After the base setup it hides the shared toolbar, sets a light
 * background, and, when the view model has empty-state details, shows a custom toolbar menu icon
 * and button. It then binds that button's Click to OpenEmptyDetailsCommand. InflateViews must run
 * before CreateBindings because the binding reads the _customToolbarMenuButton field filled in
 * there.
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
[Activity(Label = nameof(MeetingsActivity), 
          Theme = "@style/Valbetra.TransparentStatusActionBar",
          ScreenOrientation = ScreenOrientation.Portrait)]
public class MeetingsActivity : BaseInnerActivity<MeetingsViewModel>
{
    private ImageView _customToolbarMenuIcon;
    private View _customToolbarMenuButton;
    
    protected override int LayoutId => Resource.Layout.activity_meetings;

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        
        Toolbar.Visibility = ViewStates.Gone;

        ViewLayout.SetBackgroundResource(Resource.Color.LightMishkiColor);
        
        InflateViews();
        
        CreateBindings();
    }

    private void InflateViews()
    {
        // The null-conditional chain treats a missing EmptyData or Info like blank details. When
        // the details are null, empty or whitespace, the method returns early and both menu fields
        // stay null.
        if(string.IsNullOrWhiteSpace(ViewModel.EmptyData?.Info?.Details))
            return;

        _customToolbarMenuIcon = FindViewById<ImageView>(Resource.Id.toolbar_custom_menu_icon);
        // The icon and button stay hidden unless details exist; both are switched to Visible here.
        _customToolbarMenuIcon.SetImageResource(Resource.Drawable.ic_pink_choose);
        _customToolbarMenuIcon.Visibility = ViewStates.Visible;
        _customToolbarMenuButton = FindViewById<View>(Resource.Id.toolbar_custom_menu_button);
        _customToolbarMenuButton.Visibility = ViewStates.Visible;
    }

    private void CreateBindings()
    {
        var set = this.CreateBindingSet<MeetingsActivity, MeetingsViewModel>();
        set.Bind(_customToolbarMenuButton).For("Click").To(vm => vm.OpenEmptyDetailsCommand);

        set.Apply();
    }
}
