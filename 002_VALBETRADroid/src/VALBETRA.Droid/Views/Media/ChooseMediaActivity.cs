/*
 * Bottom-sheet media picker that shows a photo grid and adjusts its send controls to the number of
 * selected items bound from the view model. Views are found in OnCreateView before BindView
 * because the bound SelectedItemsCount setter writes to them. OnResume dismisses the sheet when
 * the view model is missing or reports itself closed.
 */
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.View;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Binding.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;

namespace VALBETRA.Droid.Views.Media
{
    public class ChooseMediaActivity : BaseBottomSheetFragment<ChooseMediaViewModel>
    {
        private MvxGridView _photosGrid;
        private ConstraintLayout _clAddCommentToPhotoView;
        private ImageView _sendPhoto;
        private TextView _badge;
        private int _selectedItemsCount;

        protected override int LayoutId => Resource.Layout.GridChooseMediaActivity;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var v = base.OnCreateView(inflater, container, savedInstanceState);
            _photosGrid = v.FindViewById<MvxGridView>(Resource.Id.photos_grid);
            // Enables nested scrolling on the grid so its scrolling is coordinated with the
            // enclosing scrolling parent.
            ViewCompat.SetNestedScrollingEnabled(_photosGrid, true);
            _clAddCommentToPhotoView = v.FindViewById<ConstraintLayout>(Resource.Id.cl_add_comment_to_photo_view);
            _sendPhoto = v.FindViewById<ImageView>(Resource.Id.iv_send_photo);
            _badge = v.FindViewById<TextView>(Resource.Id.badge);
            BindView();
            return v;
        }

        public override void OnResume()
        {
            base.OnResume();
            // A null view model counts as closed, so the sheet is dismissed in that case as well.
            if (ViewModel?.Closed ?? true)
                Dismiss();
        }

        private void BindView()
        {
            CreateBindingSet()
                .Bind(this)
                .For(it => it.SelectedItemsCount)
                .To(vm => vm.SelectedItemsCount)
                .Apply();
        }

        public int SelectedItemsCount
        {
            set
            {
                _selectedItemsCount = value;
                // Example: a count of 3 shows ic_send, a badge reading "3" and the comment view. A
                // count of 0 or less shows ic_send_enabled and collapses the badge and the comment
                // view with Gone.
                _sendPhoto.SetImageResource(value > 0 ? Resource.Drawable.ic_send : Resource.Drawable.ic_send_enabled);
                _badge.Visibility = value > 0 ? ViewStates.Visible : ViewStates.Gone;
                _badge.Text = value.ToString();
                _clAddCommentToPhotoView.Visibility = value > 0 ? ViewStates.Visible : ViewStates.Gone;
            }
            get => _selectedItemsCount;
        }
    }
}
