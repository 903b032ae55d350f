// Replacement of MvvmCross, written for this project: a grid bound to a list (ItemsSource,
// ItemClick, local:MvxItemTemplate rows). The Android stand-in has no AbsListView, so the grid is the bound
// recycler view laid out in columns (android:numColumns, three when not a number).
using Android.Content;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxGridView : MvxRecyclerView
    {
        public MvxGridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetLayoutManager(new GridLayoutManager(context, attrs?.GetAttributeIntValue(AttributeSet.AndroidNamespace, "numColumns", 3) ?? 3));
        }
    }
}
