// Stand-in of the Material components library, written for this project: the bottom sheet dialog and its
// fragment (a dialog shown on top of the activity; nothing slides).
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;

namespace Google.Android.Material.BottomSheet
{
    public partial class BottomSheetDialog : AppCompatDialog
    {
        public BottomSheetDialog(Context context) : base(context)
        {
        }

        public BottomSheetDialog(Context context, int theme) : base(context, theme)
        {
        }

        public BottomSheetBehavior Behavior { get; } = new BottomSheetBehavior();
    }

    public partial class BottomSheetBehavior : Java.Lang.Object
    {
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;
        public const int StateHidden = 5;

        public int State { get; set; } = StateCollapsed;

        public int PeekHeight { get; set; }

        public bool Hideable { get; set; } = true;

        public bool SkipCollapsed { get; set; }

        /// <summary>
        /// Each call gives a new behavior not tied to the view, unlike Material, which returns the
        /// behavior set on the view's coordinator layout params and throws when there is none.
        /// </summary>
        public static BottomSheetBehavior From(View view) => new BottomSheetBehavior();
    }

    public partial class BottomSheetDialogFragment : AppCompatDialogFragment
    {
        public BottomSheetDialogFragment()
        {
        }

        protected BottomSheetDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState) => new BottomSheetDialog(RequireContext(), Theme);
    }
}

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        public AppCompatDialogFragment()
        {
        }

        protected AppCompatDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
