// Stand-in of the AndroidX libraries (appcompat), written for this project: the app-compat activity with its
// support action bar (a toolbar the activity sets), the alert dialog and its builder, and the app-compat widgets.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : FragmentActivity
    {
        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
            if (toolbar != null)
            {
                toolbar.NavigationClick += (sender, e) => Android.App.ActivityThread.SelectOptionsItem(Android.Resource.Id.Home);
            }
        }

        internal override void OnOptionsMenuShown(IMenu menu) => (SupportActionBar?.Toolbar)?.ShowActionViews(menu);

        /// <summary>
        /// This stub always goes back and returns true. AppCompat instead navigates to the
        /// activity's parent and returns false when there is none.
        /// </summary>
        public virtual bool OnSupportNavigateUp()
        {
            OnBackPressed();
            return true;
        }
    }

    /// <summary>The support action bar: it writes to the toolbar the activity set.</summary>
    public partial class ActionBar : Java.Lang.Object
    {
        private readonly AndroidX.AppCompat.Widget.Toolbar _toolbar;

        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            _toolbar = toolbar;
        }

        internal AndroidX.AppCompat.Widget.Toolbar Toolbar => _toolbar;

        public string Title
        {
            get => _toolbar.Title;
            set => _toolbar.Title = value;
        }

        public string Subtitle
        {
            get => _toolbar.Subtitle;
            set => _toolbar.Subtitle = value;
        }

        public bool IsShowing => _toolbar.Visibility == ViewStates.Visible;

        public float Elevation
        {
            get => _toolbar.Elevation;
            set => _toolbar.Elevation = value;
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => _toolbar.NavigationVisible = showHomeAsUp;

        /// <summary>
        /// This does nothing in this stub, while in AppCompat it shows or hides the home icon on
        /// the bar.
        /// </summary>
        public void SetDisplayShowHomeEnabled(bool showHome)
        {
        }

        /// <summary>
        /// This does nothing in this stub, so the title stays shown, while in AppCompat false hides
        /// it.
        /// </summary>
        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
        }

        public void SetHomeAsUpIndicator(int resId) => _toolbar.SetNavigationIcon(resId);

        public void SetHomeAsUpIndicator(Drawable indicator) => _toolbar.NavigationIcon = indicator;

        public void Show() => _toolbar.Visibility = ViewStates.Visible;

        public void Hide() => _toolbar.Visibility = ViewStates.Gone;
    }
}

namespace AndroidX.AppCompat.Widget
{
    /// <summary>A toolbar shows its title; its navigation (up) button is a child view that a tap clicks.</summary>
    public partial class Toolbar : Android.Views.ViewGroup
    {
        private readonly ImageButton _navigation;
        private readonly TextView _title;
        private readonly LinearLayout _menuView;

        public Toolbar(Context context) : this(context, null)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _navigation = new ImageButton(context) { Id = Android.Resource.Id.Home, Visibility = ViewStates.Gone };
            _navigation.Click += (sender, e) => NavigationClick?.Invoke(this, new NavigationClickEventArgs(_navigation));
            _title = new TextView(context) { Id = Android.Resource.Id.Title };
            _menuView = new LinearLayout(context);
            AddView(_navigation);
            AddView(_title);
            AddView(_menuView);
            var title = attrs?.GetAttributeValue(AttributeSet.AppNamespace, "title");
            if (title != null) Title = AttributeSet.ToText(context, title);
        }

        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Title
        {
            get => _title.Text;
            set => _title.Text = value;
        }

        /// <summary>
        /// This stub only stores the subtitle and never draws it, and its color below is only kept.
        /// AppCompat shows the subtitle under the title.
        /// </summary>
        public string Subtitle { get; set; }

        /// <summary>
        /// This stub only stores the icon, so the navigation button neither shows it nor becomes
        /// visible. In AppCompat a non-null icon shows the button with that image.
        /// </summary>
        public Drawable NavigationIcon { get; set; }

        internal bool NavigationVisible
        {
            get => _navigation.Visibility == ViewStates.Visible;
            set => _navigation.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        /// <summary>Shows the action views of the menu's visible items at the toolbar's end, in place of those shown before.</summary>
        internal void ShowActionViews(IMenu menu)
        {
            _menuView.RemoveAllViews();
            for (var i = 0; i < menu.Size(); i++)
            {
                var item = menu.GetItem(i);
                if (item.IsVisible && item.ActionView != null)
                {
                    if (item.ActionView.Parent is ViewGroup parent) parent.RemoveView(item.ActionView);
                    _menuView.AddView(item.ActionView);
                }
            }
        }

        public void SetNavigationIcon(int resId)
        {
            NavigationIcon = Resources.GetDrawable(resId);
            NavigationVisible = true;
        }

        public void SetNavigationOnClickListener(Android.Views.View.IOnClickListener listener)
        {
            NavigationVisible = true;
            _navigation.SetOnClickListener(listener);
        }

        public void SetTitleTextColor(Android.Graphics.Color color) => _title.SetTextColor(color);

        public Android.Graphics.Color SubtitleTextColor { get; private set; }

        public void SetSubtitleTextColor(Android.Graphics.Color color) => SubtitleTextColor = color;

        /// <summary>
        /// Both text appearance setters do nothing in this stub, while AppCompat applies the style
        /// resource to the text.
        /// </summary>
        public void SetSubtitleTextAppearance(Context context, int resId)
        {
        }

        public void SetTitleTextAppearance(Context context, int resId)
        {
        }

        public partial class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(Android.Views.View view)
            {
                View = view;
            }

            public Android.Views.View View { get; }
        }
    }

    public partial class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context)
        {
        }

        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AppCompatImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class AppCompatImageButton : ImageButton
    {
        public AppCompatImageButton(Context context) : base(context)
        {
        }

        public AppCompatImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AppCompatImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context)
        {
        }

        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context)
        {
        }

        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context)
        {
        }

        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AppCompatButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
