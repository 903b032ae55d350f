/*
 * Drives an association's neighbours screen: a search bar that slides in, a filter panel, three
 * horizontal lists for buildings, sections and floors, and a sort panel that two views toggle.
 * InflateViews looks up the views and attaches handlers, and it must run before CreateBindings
 * because the bindings target those fields. The view model's IsSearchOpened and IsFilterOpened
 * flags are bound to matching activity properties whose setters animate and restyle the views.
 * IsLoaded drives the primary action button's visibility through a bool-to-visibility converter.
 * OnDestroy removes the sort click handlers.
 */
using System;
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.ViewModels.Associations.Neighborhood;
using VALBETRA.Droid.Converters;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Neighborhood;

[MvxActivityPresentation]
[Activity(
    Label = nameof(AssociationNeighboursActivity),
    Theme = "@style/Valbetra.TransparentStatusActionBar",
    WindowSoftInputMode = SoftInput.AdjustResize,
    ScreenOrientation = ScreenOrientation.Portrait,
    LaunchMode = LaunchMode.SingleInstance)]
public class AssociationNeighboursActivity : BaseInnerActivity<AssociationNeighboursViewModel>
{
    private CustomImageView _searchIcon;
    private CustomImageView _filterIcon;
    private View _filterBg;
    private ConstraintLayout _searchView;
    private ConstraintLayout _searchViewContainer;
    private ConstraintLayout _clListFilter;
    private MvxRecyclerView _rvBuildings;
    private MvxRecyclerView _rvSections;
    private MvxRecyclerView _rvFloors;
    private EditText _etSearch;
    private ImageView _customToolbarMenuIcon;
    private View _customToolbarMenuButton;
    private ConstraintLayout _clSort;
    private CustomImageView _actionButtonPrimary;
    /// <summary>
    /// These fields back the bound properties below. The setters act on every assignment, even when
    /// the value is unchanged.
    /// </summary>
    private bool _isSearchOpened;
    private bool _isFilterOpened;
    
    protected override int LayoutId => Resource.Layout.activity_association_neighbours;

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        Toolbar.Visibility = ViewStates.Gone;

        ViewLayout.SetBackgroundResource(Resource.Color.LighterMishkiColor);

        InflateViews();
        
        CreateBindings();
    }

    private void InflateViews()
    {
        _searchIcon = FindViewById<CustomImageView>(Resource.Id.bottomBar_chat);
        _filterIcon = FindViewById<CustomImageView>(Resource.Id.ivSearchFilter);
        _filterBg = FindViewById<View>(Resource.Id.vSearchFilterCircleBg);
        _searchView = FindViewById<ConstraintLayout>(Resource.Id.clSearchView);
        _searchViewContainer = FindViewById<ConstraintLayout>(Resource.Id.clSearchViewContainer);
        _clListFilter = FindViewById<ConstraintLayout>(Resource.Id.clListFilter);
        _rvBuildings = FindViewById<MvxRecyclerView>(Resource.Id.rvBuildings);
        _rvSections = FindViewById<MvxRecyclerView>(Resource.Id.rvSections);
        _rvFloors = FindViewById<MvxRecyclerView>(Resource.Id.rvFloors);
        _etSearch = FindViewById<EditText>(Resource.Id.etSearch);
        _clSort = FindViewById<ConstraintLayout>(Resource.Id.clSort);
        // _clSort and the primary action button share one toggle handler, so tapping either one
        // flips the sort panel between shown and hidden.
        _clSort.Click += HideSortView;
        _actionButtonPrimary = FindViewById<CustomImageView>(Resource.Id.actionButtonPrimary);
        _actionButtonPrimary.ImageUrl = "res:association_neighbor_sort_icon";
        _actionButtonPrimary.Click += HideSortView;

        // A layout manager can serve only one RecyclerView at a time, so each of the three lists
        // gets its own horizontal instance.
        var manager = new LinearLayoutManager(this){ Orientation = LinearLayoutManager.Horizontal };
        _rvBuildings.SetLayoutManager(manager);
        
        var manager2 = new LinearLayoutManager(this){ Orientation = LinearLayoutManager.Horizontal };
        _rvSections.SetLayoutManager(manager2);
        
        var manager3 = new LinearLayoutManager(this){ Orientation = LinearLayoutManager.Horizontal };
        _rvFloors.SetLayoutManager(manager3);
        
        // Without non-blank EmptyData.Info.Details the method returns here, leaving
        // _customToolbarMenuIcon and _customToolbarMenuButton null and their views as the layout
        // declares them.
        if(string.IsNullOrWhiteSpace(ViewModel.EmptyData?.Info?.Details))
            return;

        _customToolbarMenuIcon = FindViewById<ImageView>(Resource.Id.toolbar_custom_menu_icon);
        _customToolbarMenuIcon.SetImageResource(Resource.Drawable.ic_pink_choose);
        _customToolbarMenuIcon.Visibility = ViewStates.Visible;
        _customToolbarMenuButton = FindViewById<View>(Resource.Id.toolbar_custom_menu_button);
        _customToolbarMenuButton.Visibility = ViewStates.Visible;
    }

    private void CreateBindings()
    {
        var set = this.CreateBindingSet<AssociationNeighboursActivity, AssociationNeighboursViewModel>();
        // Binding by nameof ties each view model change to the activity's own IsSearchOpened and
        // IsFilterOpened setters, which run the animations.
        set.Bind(this).For(nameof(IsSearchOpened)).To(vm => vm.IsSearchOpened);
        set.Bind(this).For(nameof(IsFilterOpened)).To(vm => vm.IsFilterOpened);
        set.Bind(_actionButtonPrimary).For(v => v.Visibility).To(vm => vm.IsLoaded).WithConversion<BoolToVisibilityConverter>();
        set.Bind(_customToolbarMenuButton).For("Click").To(vm => vm.OpenEmptyDetailsCommand);

        set.Apply();
    }

    public bool IsSearchOpened
    {
        get => _isSearchOpened;
        set
        {
            _isSearchOpened = value;
            
            // Opening shows the container and panel first, then slides the panel in from its own
            // width to zero over 150 ms; for example, a 1080 px wide panel starts 1080 px to the
            // right.
            if (value)
            {
                _searchViewContainer.Visibility = ViewStates.Visible;
                _searchView.Visibility = ViewStates.Visible;
                
                var anim = new TranslateAnimation(_searchView.Width, 0, 0, 0)
                {
                    Duration = 150
                };
                _searchView.StartAnimation(anim);
                _searchIcon.ImageUrl = "res:search_clear_icon";

                // The keyboard is requested 160 ms later, just after the 150 ms slide ends, so the
                // field gets focus once the panel is in place.
                _etSearch.PostDelayed(() => ShowKeyboard(_etSearch), 160);
            }
            else
            {
                // Closing hides the keyboard first, then waits 100 ms before sliding the panel out
                // to the right and marking it Invisible. Invisible keeps its layout size, so Width
                // is still valid for the next open; the container stays visible.
                HideKeyBoardOnView(_etSearch);
                
                _etSearch.PostDelayed(() =>
                {
                    var anim = new TranslateAnimation(0, _searchView.Width, 0, 0)
                    {
                        Duration = 150
                    };
                    _searchView.StartAnimation(anim);
                    _searchIcon.ImageUrl = "res:search_open_search_icon";
                    _searchView.Visibility = ViewStates.Invisible;
                }, 100);
            }
        }
    }

    public bool IsFilterOpened
    {
        get => _isFilterOpened;
        set
        {
            _isFilterOpened = value;

            // The filter state swaps the icon and circle background together and shows or hides
            // the filter list. Gone removes the list from the layout entirely rather than just
            // hiding it.
            if (value)
            {
                _filterIcon.ImageUrl = "res:search_filter_icon_active";
                _filterBg.Background = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.icon_circle_bg_light_pink);
                _clListFilter.Visibility = ViewStates.Visible;
            }
            else
            {
                _filterIcon.ImageUrl = "res:search_filter_icon";
                _filterBg.Background = ContextCompat.GetDrawable(Application.Context, Resource.Drawable.icon_circle_bg_gray);
                _clListFilter.Visibility = ViewStates.Gone;
            }
        }
    }

    private void HideSortView(object sender, EventArgs e)
    {
        // The handler toggles only between Visible and Invisible. Any other state, such as Gone,
        // counts as open and becomes Invisible.
        if (_clSort.Visibility == ViewStates.Invisible)
        {
            _clSort.Visibility = ViewStates.Visible;
        } else
            _clSort.Visibility = ViewStates.Invisible;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        // Removing the two subscriptions added in InflateViews means the views no longer hold this
        // activity's handler.
        _clSort.Click -= HideSortView;
        _actionButtonPrimary.Click -= HideSortView;
    }
}
