// Stand-in of the Material components library, written for this project: a tab layout shows a tab view per tab
// (a tap selects it); selecting a tab tells the listeners, and once set up with a pager, the tabs follow the pager's
// pages (one tab per page, with the page's title) and the pager's current page, and selecting a tab turns the pager.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace Google.Android.Material.Tabs
{
    public partial class TabLayout : LinearLayout
    {
        private readonly List<Tab> _tabs = new List<Tab>();
        private readonly List<IOnTabSelectedListener> _listeners = new List<IOnTabSelectedListener>();
        private ViewPager _pager;

        public TabLayout(Context context) : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int TabCount => _tabs.Count;

        public int SelectedTabPosition => _tabs.FindIndex(t => t.IsSelected);

        internal Tab NewTab() => new Tab(this);

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        /// <summary>Adds the tab at the end; the first tab is selected.</summary>
        internal void AddTab(Tab tab)
        {
            _tabs.Add(tab);
            AddView(tab.View);
            if (_tabs.Count == 1) SelectTab(tab);
        }

        private void RemoveAllTabs()
        {
            _tabs.Clear();
            RemoveAllViews();
        }

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Add(listener);

        /// <summary>Makes one tab per page of the pager's adapter and keeps the tabs and the pager's page together.</summary>
        public void SetupWithViewPager(ViewPager viewPager)
        {
            if (_pager != null)
            {
                _pager.RemoveOnPageChangeListener(PagerListener);
                _pager.Populated -= Populate;
            }
            _pager = viewPager;
            if (viewPager == null) return;
            viewPager.AddOnPageChangeListener(PagerListener);
            viewPager.Populated += Populate;
            Populate();
        }

        private PageListener _pageListener;

        private PageListener PagerListener => _pageListener ??= new PageListener(this);

        private void Populate()
        {
            RemoveAllTabs();
            var adapter = _pager?.Adapter;
            if (adapter == null) return;
            for (var i = 0; i < adapter.Count; i++) AddTab(NewTab().SetText(adapter.GetPageTitleFormatted(i)?.ToString()));
            if (_pager.CurrentItem < _tabs.Count) SelectTab(_tabs[_pager.CurrentItem]);
        }

        internal void SelectTab(Tab tab)
        {
            var old = _tabs.Find(t => t.IsSelected);
            if (old == tab)
            {
                foreach (var listener in _listeners.ToArray()) listener.OnTabReselected(tab);
                return;
            }
            if (old != null)
            {
                old.IsSelected = false;
                foreach (var listener in _listeners.ToArray()) listener.OnTabUnselected(old);
            }
            tab.IsSelected = true;
            foreach (var listener in _listeners.ToArray()) listener.OnTabSelected(tab);
            if (_pager != null && tab.Position >= 0 && _pager.CurrentItem != tab.Position) _pager.CurrentItem = tab.Position;
        }

        public partial class Tab : Java.Lang.Object
        {
            private readonly TabLayout _parent;

            internal Tab(TabLayout parent)
            {
                _parent = parent;
                View = new TextView(parent.Context) { Clickable = true };
                View.Click += (sender, e) => Select();
            }

            /// <summary>The tab's view in the tab layout: a tap on it selects the tab.</summary>
            public TextView View { get; }

            public string Text => View.Text;

            public bool IsSelected
            {
                get => View.Selected;
                internal set => View.Selected = value;
            }

            public int Position => _parent._tabs.IndexOf(this);

            public Tab SetText(string text)
            {
                View.Text = text;
                return this;
            }

            public void Select() => _parent.SelectTab(this);
        }

        public interface IOnTabSelectedListener : IJavaObject
        {
            void OnTabSelected(Tab tab);

            void OnTabUnselected(Tab tab);

            void OnTabReselected(Tab tab);
        }

        private sealed class PageListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            private readonly TabLayout _owner;

            public PageListener(TabLayout owner)
            {
                _owner = owner;
            }

            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
            }

            public void OnPageSelected(int position)
            {
                var tab = _owner.GetTabAt(position);
                if (tab != null && !tab.IsSelected) _owner.SelectTab(tab);
            }

            public void OnPageScrollStateChanged(int state)
            {
            }
        }
    }
}
