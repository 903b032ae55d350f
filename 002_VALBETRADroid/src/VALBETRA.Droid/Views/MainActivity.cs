/*
 * Hosts the main screen, a bottom bar over tab content. The first four fragments are pages of a
 * ViewPager, and the profile fragment sits in a separate frame that is swapped in place of the
 * pager. OnCreate runs in order: it commits the profile fragment, builds the bar and the pager,
 * selects the start tab, then binds. One cached fragment list, built once, is shared by the frame,
 * the pager adapter and page-selection handling. Bound view-model values show or hide badges on
 * the chat and notification tabs, and system bar insets become padding.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using AndroidX.ViewPager.Widget;
using VALBETRA.Core;
using VALBETRA.Core.ViewModels;
using VALBETRA.Droid.Adapters;
using VALBETRA.Droid.BottomBar;
using VALBETRA.Droid.BottomBar.Listeners;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Views.Associations;
using VALBETRA.Droid.Views.Messenger;
using VALBETRA.Droid.Views.Notifications;
using VALBETRA.Droid.Views.ProfileInformation;
using VALBETRA.Droid.Views.Publications;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Plugin.FirebasePushNotification;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Droid.Views;

/// <summary>
/// Single-task launch mode delivers a relaunch to the existing instance through OnNewIntent instead
/// of creating a second main screen.
/// </summary>
[Activity(
    Label = "",
    Theme = "@style/Valbetra.MainScreenTheme",
    WindowSoftInputMode = SoftInput.AdjustPan,
    LaunchMode = LaunchMode.SingleTask,
    ScreenOrientation = ScreenOrientation.Portrait)]

public class MainActivity : BaseActivity<MainViewModel>, IOnMenuTabClickListener, IOnApplyWindowInsetsListener
{
    private BottomBar.BottomBar _bottomBar;
    private BottomBarBadge _unreadMessages;
    private BottomBarBadge _notifications;
    private ViewPager _viewPager;
    /// <summary>
    /// Filled lazily by GetFragments and then reused; its order must match the tab order in
    /// InitBottomBarTabs.
    /// </summary>
    private List<MvxFragment> _fragments;
    /// <summary>
    /// Frame holding the profile fragment, made visible instead of the pager when the profile tab
    /// is selected.
    /// </summary>
    private FrameLayout _contentView;

    protected override int LayoutId => Resource.Layout.activity_main;

    /// <summary>
    /// Write-only binding target set from BindView; zero hides the chat badge and any other count
    /// shows it.
    /// </summary>
    public long SetUnreadBadge
    {
        set => SetBadgeForChat(value);
    }

    public bool SetNewNotificationsBadge
    {
        set => SetNewNotifications(value);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // The window draws edge to edge, so OnApplyWindowInsets must pad the pager and bar to keep
        // them clear of the system bars.
        WindowCompat.SetDecorFitsSystemWindows(Window, false);
        ViewCompat.SetOnApplyWindowInsetsListener(Window.DecorView, this);

        _contentView = FindViewById<FrameLayout>(Resource.Id.contentView);
        // CommitNow attaches the profile fragment synchronously, before the tab setup below runs.
        SupportFragmentManager.BeginTransaction()
            .Replace(Resource.Id.contentView, GetFragments()[MainViewModel.ProfileFragment])
            .CommitNow();

        InitBottomBar();
        InitViewPager();
        // Opens the requested start tab, then resets StartIndex to 0 so the next creation opens
        // the first tab unless it is set again.
        SetTabIndex(MainViewModel.StartIndex, true);
        MainViewModel.StartIndex = 0;

        BindView();
        // Hands any push payload in the launching intent to the Firebase plugin; OnNewIntent does
        // the same for intents reaching the running instance.
        FirebasePushNotificationManager.ProcessIntent(this, Intent, true);
    }

    protected override void OnNewIntent(Intent intent)
    {
        base.OnNewIntent(intent);
        FirebasePushNotificationManager.ProcessIntent(this, intent, true);
    }

    private void BindView()
    {
        var set = this.CreateBindingSet<MainActivity, MainViewModel>();
        set.Bind(this).For(nameof(SetUnreadBadge)).To(vm => vm.UnreadMessageCount);
        set.Bind(this).For(nameof(SetNewNotificationsBadge)).To(vm => vm.HasNewNotifications);
        set.Apply();
    }

    protected override void Dispose(bool disposing)
    {
        // The handler added in InitViewPager is removed here; the null check covers disposal
        // before the pager was set up.
        if(_viewPager != null)
            _viewPager.PageSelected -= ViewPagerPageSelected;
        base.Dispose(disposing);
    }

    public void OnMenuTabSelected(int index)
    {
        SetTabIndex(index);
    }

    /// <summary>
    /// Runs on swipes as well as SetCurrentItem, keeping the bar selection in sync and letting the
    /// newly shown page refresh its action bar and react to appearing.
    /// </summary>
    private void ViewPagerPageSelected(object sender, ViewPager.PageSelectedEventArgs args)
    {
        _bottomBar.CurrentTabIndex = args.Position;

        var fragment = GetFragments()[args.Position];

        if (fragment is IFragmentWithSupportActionBar fragmentWithSupportActionBar)
            fragmentWithSupportActionBar.TryRefreshSupportActionBar();

        fragment.OnResume();

        if (fragment is NotificationsListFragment notificationsFragment)
        {
            notificationsFragment.ViewAppeared();
        }
    }

    /// <summary>
    /// For the profile index only the frame is shown; otherwise the status bar icon style follows
    /// dark mode, e.g. light mode gives IsDarkMode false, so light status bar appearance is on.
    /// </summary>
    public void SetTabIndex(int index, bool smooth = false)
    {
        if (index == MainViewModel.ProfileFragment)
        {
            _viewPager.Visibility = ViewStates.Gone;
            _contentView.Visibility = ViewStates.Visible;
            
            if (_fragments[MainViewModel.ProfileFragment] is MainProfileFragment profileInformationFragment)
            {
                profileInformationFragment.CheckStatusBarColor();
            }
        }
        else
        {
            new WindowInsetsControllerCompat(Window, Window?.DecorView).AppearanceLightStatusBars = !DarkModeExtensions.IsDarkMode();
            _viewPager.Visibility = ViewStates.Visible;
            _contentView.Visibility = ViewStates.Gone;
            // Tab taps reach here with smooth false, so they jump without the scroll animation.
            _viewPager.SetCurrentItem(index, smooth);
        }

        // Set in both branches so programmatic calls also update the bar's selection.
        _bottomBar.CurrentTabIndex = index;
    }

    private void InitBottomBar()
    {

        _bottomBar = FindViewById<BottomBar.BottomBar>(Resource.Id.bottomBar);
        _bottomBar.SetOnMenuTabClickListener(this);
        InitBottomBarTabs();

        // With AutoHideWhenSelection off, these badges stay visible on their own tab and change
        // only through the bound values.
        _unreadMessages = _bottomBar.MakeBadgeAt(MainViewModel.ChatsFragment);
        _unreadMessages.AutoHideWhenSelection = false;

        _notifications = _bottomBar.MakeBadgeAt(MainViewModel.NotificationsFragment);
        _notifications.AutoHideWhenSelection = false;
    }

    private void SetBadgeForChat(long value)
    {
        // The badge marks presence only, so the text is cleared in both branches and the count is
        // never shown.
        if (value == 0)
        {
            _unreadMessages.Hide();
            _unreadMessages.Text = string.Empty;
        }
        else
        {
            _unreadMessages.Show();
            _unreadMessages.Text = string.Empty;
        }
    }

    private void SetNewNotifications(bool value)
    {
        if (!value)
        {
            _notifications.Hide();
            _notifications.Text = string.Empty;
        }
        else
        {
            _notifications.Show();
            _notifications.Text = string.Empty;
        }
    }

    /// <summary>
    /// Argument order defines tab indices: associations, messages, news, notifications, profile;
    /// the selected-icon list below must follow the same order.
    /// </summary>
    private void InitBottomBarTabs()
    {
        _bottomBar.SetItems(
            new BottomBarTab(Resource.Drawable.ic_tab_bar_associations, string.Empty),
            new BottomBarTab(Resource.Drawable.ic_tab_bar_messages, string.Empty),
            new BottomBarTab(Resource.Drawable.ic_tab_bar_news, string.Empty),
            new BottomBarTab(Resource.Drawable.ic_tab_bar_notifications, string.Empty),
            new BottomBarTab(Resource.Drawable.ic_tab_bar_profile, string.Empty)
        );

        _bottomBar.SetSelectedIconsIds(
            Resource.Drawable.ic_tab_bar_associations_selected,
            Resource.Drawable.ic_tab_bar_messages_selected,
            Resource.Drawable.ic_tab_bar_news_selected,
            Resource.Drawable.ic_tab_bar_notifications_selected,
            Resource.Drawable.ic_tab_bar_profile_selected);
    }

    private void InitViewPager()
    {
        _viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
        // A limit of 5 exceeds the four pages, so every pager fragment stays alive once created.
        _viewPager.OffscreenPageLimit = 5;
        _viewPager.PageSelected += ViewPagerPageSelected;
        var fragmentPagerAdapter = new FragmentPagerAdapter(SupportFragmentManager);
        // Only the first four fragments go to the pager; the fifth, the profile, lives in
        // contentView.
        fragmentPagerAdapter.AddFragments(GetFragments().Take(4).ToList());
        _viewPager.Adapter = fragmentPagerAdapter;
    }

    /// <summary>
    /// Get fragments at first check latest open from Fragment manager
    /// or initiate the new fragments  
    /// </summary>
    private List<MvxFragment> GetFragments()
    {
        // Each slot reuses a fragment of exactly that type already held by the fragment manager,
        // such as one restored after recreation, and otherwise creates a new one, so no duplicates
        // are added.
        return _fragments ??= new List<MvxFragment>
        {
            (SupportFragmentManager.Fragments?.FirstOrDefault(x => x.GetType() == typeof(MyAssociationsTabFragment))
            ?? new MyAssociationsTabFragment()) as MvxFragment,

            (SupportFragmentManager.Fragments?.FirstOrDefault(x => x.GetType() == typeof(ConversationListFragment))
            ?? new ConversationListFragment()) as MvxFragment,

            (SupportFragmentManager.Fragments?.FirstOrDefault(x => x.GetType() == typeof(PublicationListFragment))
            ?? new PublicationListFragment()) as MvxFragment,

            (SupportFragmentManager.Fragments?.FirstOrDefault(x => x.GetType() == typeof(NotificationsListFragment))
                ?? new NotificationsListFragment()) as MvxFragment,

            (SupportFragmentManager.Fragments?.FirstOrDefault(x => x.GetType() == typeof(MainProfileFragment))
                ?? new MainProfileFragment()) as MvxFragment
        };
    }
    
    /// <summary>
    /// Back moves the task to the background instead of finishing, so the main screen keeps its
    /// state.
    /// </summary>
    public override void OnBackPressed()
    {
        MoveTaskToBack(false);
    }

    /// <summary>
    /// The top inset pads the pager and the bottom inset pads the bar; returning Consumed stops the
    /// insets from being dispatched further to child views.
    /// </summary>
    public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat windowInsets)
    {
        var systemBarsInsets = windowInsets.GetInsets(WindowInsetsCompat.Type.SystemBars());
        
        _viewPager.SetPadding(0, systemBarsInsets.Top, 0, 0);
        _bottomBar.SetPadding(0, 0, 0, systemBarsInsets.Bottom);

        return WindowInsetsCompat.Consumed;
    }
}
