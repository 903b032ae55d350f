using Android.Content;
using Android.Views;
using Android.Widget;

namespace VALBETRA.Droid.BottomBar
{
    /// <summary>
    /// A badge over a tab of the bottom bar (a dot, or a count in its text).
    /// </summary>
    public class BottomBarBadge : TextView
    {
        public BottomBarBadge(Context context) : base(context)
        {
            Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Whether the badge hides when its tab is selected.
        /// </summary>
        public bool AutoHideWhenSelection { get; set; } = true;

        public void Show()
        {
            Visibility = ViewStates.Visible;
        }

        public void Hide()
        {
            Visibility = ViewStates.Gone;
        }
    }
}
