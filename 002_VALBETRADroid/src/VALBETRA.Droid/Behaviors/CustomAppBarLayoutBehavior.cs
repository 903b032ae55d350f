using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using Google.Android.Material.AppBar;

namespace VALBETRA.Droid.Behaviors
{
    /// <summary>
    /// Keeps an app bar from collapsing when the content under it scrolls (a profile with no photo to reveal).
    /// </summary>
    public class CustomAppBarLayoutBehavior : AppBarLayout.Behavior
    {
        public override bool OnStartNestedScroll(CoordinatorLayout parent, Java.Lang.Object child, View directTargetChild, View target, int axes, int type)
        {
            return false;
        }
    }
}
