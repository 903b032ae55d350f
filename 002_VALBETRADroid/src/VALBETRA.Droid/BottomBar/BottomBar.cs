/*
 * SetItems builds one equal-width clickable frame per tab with an icon inside, keeping frames and
 * icons in lists indexed by tab position. Badges are added into those frames by index. Selection
 * goes through CurrentTabIndex, which hides an auto-hiding badge and redraws every icon; a tap
 * also reports the index to the listener. SetItems, SetSelectedIconsIds and the setter all call
 * UpdateIcons, so they can come in any order, but MakeBadgeAt needs SetItems first.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using VALBETRA.Droid.BottomBar.Listeners;

namespace VALBETRA.Droid.BottomBar
{
    /// <summary>
    /// The main screen's tab bar: a row of tabs, the selected one showing its selected icon, with badges over tabs.
    /// </summary>
    public class BottomBar : LinearLayout
    {
        /// <summary>
        /// _tabViews, _iconViews and _items run in parallel: index i in each is tab i.
        /// </summary>
        private readonly List<FrameLayout> _tabViews = new List<FrameLayout>();
        private readonly List<ImageView> _iconViews = new List<ImageView>();
        /// <summary>
        /// Keyed by tab index. SetItems clears it because the frames holding the badges are
        /// removed.
        /// </summary>
        private readonly Dictionary<int, BottomBarBadge> _badges = new Dictionary<int, BottomBarBadge>();
        private BottomBarTab[] _items = new BottomBarTab[0];
        /// <summary>
        /// Selected icon per tab index. It may be shorter than _items; tabs past its end keep their
        /// normal icon when selected.
        /// </summary>
        private int[] _selectedIconsIds = new int[0];
        private IOnMenuTabClickListener _listener;
        /// <summary>
        /// Starts at 0, so the first tab is drawn selected once items are set. SetItems does not
        /// reset it.
        /// </summary>
        private int _currentTabIndex;

        public BottomBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Horizontal;
        }

        public int CurrentTabIndex
        {
            get => _currentTabIndex;
            set
            {
                // The value is not range-checked; an index past the last tab leaves no tab drawn
                // as selected.
                _currentTabIndex = value;

                // Selecting a tab hides its badge only if that badge allows it.
                if (_badges.TryGetValue(value, out var badge) && badge.AutoHideWhenSelection)
                    badge.Hide();

                UpdateIcons();
            }
        }

        public void SetOnMenuTabClickListener(IOnMenuTabClickListener listener)
        {
            _listener = listener;
        }

        public void SetItems(params BottomBarTab[] items)
        {
            RemoveAllViews();
            _tabViews.Clear();
            _iconViews.Clear();
            _badges.Clear();
            _items = items;

            for (var index = 0; index < items.Length; index++)
            {
                // Copied on each iteration so every click handler captures its own tab index
                // rather than the shared loop variable.
                var tabIndex = index;
                // Width 0 with weight 1 splits the bar equally between the tabs.
                var tabView = new FrameLayout(Context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1f),
                    Clickable = true
                };
                // The title serves only as the icon's content description; no text is shown.
                var iconView = new ImageView(Context)
                {
                    ContentDescription = items[index].Title
                };
                tabView.AddView(iconView);
                // Taps go through SelectTab, so setting CurrentTabIndex from code does not notify
                // the listener.
                tabView.Click += (sender, e) => SelectTab(tabIndex);
                AddView(tabView);

                _tabViews.Add(tabView);
                _iconViews.Add(iconView);
            }

            UpdateIcons();
        }

        public void SetSelectedIconsIds(params int[] selectedIconsIds)
        {
            _selectedIconsIds = selectedIconsIds;
            UpdateIcons();
        }

        public BottomBarBadge MakeBadgeAt(int index)
        {
            var badge = new BottomBarBadge(Context);
            // Throws if the index has no tab. Calling this twice for one index adds a second badge
            // view, and the dictionary keeps only the newer badge.
            _tabViews[index].AddView(badge);
            _badges[index] = badge;
            return badge;
        }

        private void SelectTab(int index)
        {
            // The index is updated and the icons redrawn before the listener hears of it, so the
            // listener sees the new state.
            CurrentTabIndex = index;
            _listener?.OnMenuTabSelected(index);
        }

        private void UpdateIcons()
        {
            for (var index = 0; index < _iconViews.Count; index++)
            {
                var isSelected = index == _currentTabIndex;
                // For example, with selected icons {a, b} and three tabs, selecting tab 2 shows
                // that tab's normal IconResource, because 2 is past the array.
                var iconId = isSelected && index < _selectedIconsIds.Length
                    ? _selectedIconsIds[index]
                    : _items[index].IconResource;

                _iconViews[index].SetImageResource(iconId);
                _tabViews[index].Selected = isSelected;
            }
        }
    }
}
